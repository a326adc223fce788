using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A rejection reason.
    /// </summary>
    public class MasterRejection : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
