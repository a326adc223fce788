namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterPaymentTermBindingVM
    {
        public int Id { get; set; }
        public int MasterPaymentTermId { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class CreateMasterPaymentTermBindingVM
    {
        /// <summary>
        /// Not nullable, so it is 0 when not sent, even where the list is filled.
        /// </summary>
        public int MasterPaymentTermId { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        public bool IsActive { get; set; }
        /// <summary>The payment terms to bind, a record each.</summary>
        public List<MasterPaymentTermIdVM> MasterPaymentTermIds { get; set; }
    }

    /// <summary>
    /// One entry of MasterPaymentTermIds on the create form.
    /// </summary>
    public class MasterPaymentTermIdVM
    {
        public int MasterPaymentTermId { get; set; }
    }

    /// <summary>
    /// Takes a single MasterPaymentTermId, not a list.
    /// </summary>
    public class EditMasterPaymentTermBindingVM
    {
        public int Id { get; set; }
        public int MasterPaymentTermId { get; set; }
        public string SeedingPaymentTermTypeValue { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
