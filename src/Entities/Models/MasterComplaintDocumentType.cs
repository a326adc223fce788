using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A complaint document type; it implements INamed.
    /// </summary>
    public class MasterComplaintDocumentType : BaseMasterEntity, INamed
    {
        public string Name { get; set; }
    }
}
