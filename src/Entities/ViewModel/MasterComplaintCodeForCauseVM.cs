namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterComplaintCodeForCauseVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterComplaintCodeForCauseVM
    {
        public string Code { get; set; }
        /// <summary>
        /// IsActive has no default and reads false when omitted.
        /// </summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from the create model, so a new field must be added to both.
    /// </summary>
    public class EditMasterComplaintCodeForCauseVM
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
