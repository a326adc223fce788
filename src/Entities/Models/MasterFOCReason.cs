using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An FOC reason, which belongs to one department.
    /// </summary>
    public class MasterFOCReason : BaseMasterEntity
    {
        public string Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public string SeedingWarrantyCriteriaValue { get; set; }
    }
}
