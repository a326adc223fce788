namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterFreightTermsVM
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
    public class CreateMasterFreightTermsVM
    {
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Has no EditingBy, so edit input can't set it.
    /// </summary>
    public class EditMasterFreightTermsVM
    {
        public int Id { get; set; }
        public string SapCode { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
