namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterCoverLetterVM
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id or EditingBy here, so neither comes from create input.
    /// </summary>
    public class CreateMasterCoverLetterVM
    {
        public string Description { get; set; }
        /// <summary>
        /// Not nullable, so it is DateTime.MinValue when the input omits it.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterCoverLetterVM
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
