using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A document type.
    /// </summary>
    public class MasterDocumentType : BaseMasterEntity
    {
        public string Type { get; set; }
    }
}
