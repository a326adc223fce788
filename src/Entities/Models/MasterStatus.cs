using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A status of a drive flow; one is the default, some close the flow.
    /// </summary>
    public class MasterStatus : BaseMasterEntity
    {
        public string Name { get; set; }
        public bool IsClosingStatus { get; set; }
        public bool IsDefault { get; set; }
    }
}
