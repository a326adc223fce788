namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterStateVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SapCode { get; set; }
        public int MasterCountryId { get; set; }
        /// <summary>
        /// Shown beside MasterCountryId, and the create and edit forms carry only the id.
        /// </summary>
        public string MasterCountryName { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class CreateMasterStateVM
    {
        public string Name { get; set; }
        public string SapCode { get; set; }
        /// <summary>
        /// Not nullable, so 0 rather than null when not sent.
        /// </summary>
        public int MasterCountryId { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterStateVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string SapCode { get; set; }
        public int MasterCountryId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
