using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A branch of a region.
    /// </summary>
    public class MasterBranch : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public int MasterRegionId { get; set; }
        public MasterRegion MasterRegion { get; set; }
    }
}
