using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    public class MasterComplaintDocumentType : BaseMasterEntity
    {
        public string Name { get; set; }
    }
}
