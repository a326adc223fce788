namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterClosingRemarkVM
    {
        public int Id { get; set; }
        public int ModulesId { get; set; }
        public string Remarks { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterClosingRemarkVM
    {
        /// <summary>
        /// Not nullable, so an unset ModulesId reads as 0.
        /// </summary>
        public int ModulesId { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// No default, so an omitted IsActive reads false.
        /// </summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from the create model, so a new field must be added to both.
    /// </summary>
    public class EditMasterClosingRemarkVM
    {
        public int Id { get; set; }
        public int ModulesId { get; set; }
        public string Remarks { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
