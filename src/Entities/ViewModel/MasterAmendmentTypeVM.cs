namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterAmendmentTypeVM
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string ShortName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterAmendmentTypeVM
    {
        public string Type { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// No default, so an omitted IsActive reads false, unlike the DIB rows.
        /// </summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Not derived from CreateMasterAmendmentTypeVM, so a field added there must be added here too.
    /// </summary>
    public class EditMasterAmendmentTypeVM
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string ShortName { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
