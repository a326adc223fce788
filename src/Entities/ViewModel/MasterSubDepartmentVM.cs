namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// Shared base: the empty view subclass gets every field added here.
    /// </summary>
    public class MasterSubDepartmentVM
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        /// <summary>
        /// Shown beside MasterDepartmentId, and the create and edit forms carry only the id.
        /// </summary>
        public string MasterDepartmentName { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Null when not set.
        /// </summary>
        public int? EditingBy { get; set; }
    }

    public class ViewMasterSubDepartment : MasterSubDepartmentVM
    {
    }

    public class CreateMasterSubDepartment
    {
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public bool IsActive { get; set; }
    }

    public class EditMasterSubDepartment
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }
}
