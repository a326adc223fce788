namespace Entities.ViewModel
{
    public class ViewMasterAnnouncementVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        /// <summary>
        /// EffectiveTo may be left null; EffectiveFrom cannot, and reads DateTime.MinValue if
        /// unset.
        /// </summary>
        public DateTime? EffectiveTo { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterAnnouncementVM
    {
        public string Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterAnnouncementVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
        /// <summary>
        /// Nullable, so null is a third state beside true and false.
        /// </summary>
        public bool? IsForceEdit { get; set; }
    }
}
