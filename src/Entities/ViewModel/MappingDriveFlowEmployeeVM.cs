namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// An employee mapped to the sub-departments (MasterSubDepartmentIds) of a branch, one
    /// mapping a sub-department.
    /// </summary>
    public class CreateMappingDriveFlowEmployeeVM
    {
        public int MasterBranchId { get; set; }
        public int MasterEmployeeId { get; set; }
        public int MasterSubDepartmentId { get; set; }
        public List<SubDepartmentVM> MasterSubDepartmentIds { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; } = true;
    }

    public class SubDepartmentVM
    {
        public int MasterSubDepartmentId { get; set; }
    }

    public class EditMappingDriveFlowEmployeeVM
    {
        public int Id { get; set; }
        public int MasterBranchId { get; set; }
        public int MasterSubDepartmentId { get; set; }
        public int MasterEmployeeId { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// A mapping with the names of its branch, sub-department and employee.
    /// </summary>
    public class MappingDriveFlowEmployeeVM : EditMappingDriveFlowEmployeeVM
    {
        public string MasterBranchName { get; set; }
        public string MasterSubDepartmentName { get; set; }
        public string MasterEmployeeName { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
