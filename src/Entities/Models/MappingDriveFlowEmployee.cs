using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An employee who takes the drive flows of a branch's sub-department.
    /// </summary>
    public class MappingDriveFlowEmployee : BaseMasterEntity
    {
        public int MasterBranchId { get; set; }
        public MasterBranch MasterBranch { get; set; }
        public int MasterSubDepartmentId { get; set; }
        public MasterSubDepartment MasterSubDepartment { get; set; }
        public int MasterEmployeeId { get; set; }
        public MasterEmployee MasterEmployee { get; set; }
        public bool IsDefault { get; set; }
    }
}
