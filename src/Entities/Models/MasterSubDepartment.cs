using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A sub-department of a department.
    /// </summary>
    public class MasterSubDepartment : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public MasterDepartment MasterDepartment { get; set; }
    }
}
