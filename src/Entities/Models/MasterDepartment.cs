using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A department.
    /// </summary>
    public class MasterDepartment : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
