using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A closing remark offered within one module.
    /// </summary>
    public class MasterClosingRemark : BaseMasterEntity
    {
        /// <summary>
        /// The Modules id, which is the ModuleEnum value.
        /// </summary>
        public int ModulesId { get; set; }
        public string Remarks { get; set; }
    }
}
