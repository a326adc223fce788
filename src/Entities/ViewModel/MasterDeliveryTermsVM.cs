namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterDeliveryTermsVM
    {
        public int Id { get; set; }
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Nullable, so null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id or EditingBy here, so neither comes from create input.
    /// </summary>
    public class CreateMasterDeliveryTermsVM
    {
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Has no EditingBy, so edit input can't set it.
    /// </summary>
    public class EditMasterDeliveryTermsVM
    {
        public int Id { get; set; }
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
