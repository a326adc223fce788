using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A priority: its rank and name.
    /// </summary>
    public class MasterPriority : BaseMasterEntity
    {
        public int Priority { get; set; }
        public string Name { get; set; }
    }
}
