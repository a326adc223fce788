namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterSubAttachmentTypeVM
    {
        public int Id { get; set; }
        public int MasterAttachmentTypeId { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set rather than 0.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    /// <summary>
    /// No Id or EditingBy is taken from create input.
    /// </summary>
    public class CreateMasterSubAttachmentTypeVM
    {
        /// <summary>
        /// Not nullable, so 0 rather than null when not sent.
        /// </summary>
        public int MasterAttachmentTypeId { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterSubAttachmentTypeVM
    {
        public int Id { get; set; }
        public int MasterAttachmentTypeId { get; set; }
        public string Type { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
