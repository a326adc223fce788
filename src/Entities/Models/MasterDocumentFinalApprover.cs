using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The final approver (a designation code) of a document type.
    /// </summary>
    public class MasterDocumentFinalApprover : BaseMasterEntity
    {
        public string DocumentType { get; set; }
        public string FinalApprover { get; set; }
    }
}
