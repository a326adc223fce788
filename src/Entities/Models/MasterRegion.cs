using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A sales region.
    /// </summary>
    public class MasterRegion : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
