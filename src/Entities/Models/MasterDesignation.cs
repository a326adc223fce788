using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A designation: its code and description.
    /// </summary>
    public class MasterDesignation : BaseMasterEntity
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
