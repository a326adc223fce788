using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A sub-type of one MasterAttachmentType, referred to by its id.
    /// </summary>
    public class MasterSubAttachmentType : BaseMasterEntity
    {
        public int MasterAttachmentTypeId { get; set; }
        public string Type { get; set; }
    }
}
