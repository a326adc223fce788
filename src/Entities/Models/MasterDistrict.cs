using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A district of a state.
    /// </summary>
    public class MasterDistrict : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
        public int MasterStateId { get; set; }
        public MasterState MasterState { get; set; }
    }
}
