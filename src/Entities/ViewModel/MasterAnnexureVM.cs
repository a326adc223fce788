namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterAnnexureVM
    {
        public int Id { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// DateTime is not nullable; an unset EffectiveFrom reads as DateTime.MinValue.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterAnnexureVM
    {
        public string Description { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from the create model, so a new field must be added to both.
    /// </summary>
    public class EditMasterAnnexureVM
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
