namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterGSTTermsVM
    {
        public int Id { get; set; }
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
    public class CreateMasterGSTTermsVM
    {
        public string Term { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterGSTTermsVM
    {
        public int Id { get; set; }
        public string Term { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
