using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A priority order type.
    /// </summary>
    public class MasterPriorityOrderType : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
