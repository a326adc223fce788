namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// Shared base: the empty view subclass gets every field added here.
    /// </summary>
    public class MasterStatusVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// IsClosingStatus and IsDefault are separate flags, and nothing in this type ties one to
        /// the other.
        /// </summary>
        public bool IsClosingStatus { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class ViewMasterStatusVM : MasterStatusVM
    {
    }

    public class CreateMasterStatusVM
    {
        public string Name { get; set; }
        public bool IsClosingStatus { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterStatusVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsClosingStatus { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
