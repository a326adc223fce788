namespace PeldaTec.Entities.ViewModel
{
    public class ViewMasterDistrictVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterStateId { get; set; }
        /// <summary>
        /// Shown beside MasterStateId, and the create and edit forms carry only the id.
        /// </summary>
        public string MasterStateName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
    }

    public class CreateMasterDistrictVM
    {
        public string Name { get; set; }
        /// <summary>
        /// Not nullable, so 0 rather than null when not sent.
        /// </summary>
        public int MasterStateId { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterDistrictVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterStateId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
