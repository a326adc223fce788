using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An attachment type; its sub-types refer to it by id.
    /// </summary>
    public class MasterAttachmentType : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
