namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The fields that the attachments of the documents share: the file, the validity given to it, its
    /// sub-attachment type and who stored it.
    /// </summary>
    public abstract class DocumentAttachment
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        /// <summary>Under AppSettings:FilePath.</summary>
        public string FilePath { get; set; }
        public string SeedingValidityTypeValue { get; set; }
        public string SystemName { get; set; }
        public DateTime? Date { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
        public int? CreatedBy { get; set; }
    }

    /// <summary>
    /// The fields that the approval histories of the documents share: one step, what was done (an ApprovalEvent)
    /// and where it left the document, from whom and to whom (MasterEmployee ids), with remarks.
    /// </summary>
    public abstract class ApprovalHistory
    {
        public int Id { get; set; }
        public string SeedingApprovalEventValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? FromEmployeeId { get; set; }
        public int? ToEmployeeId { get; set; }
        public string Remarks { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A document whose approval waits for an employee (WaitingEmployeeId, a MasterEmployee id).</summary>
    public interface IWaitingDocument
    {
        string DocumentNo { get; }
        string SeedingApprovalStatusValue { get; }
        int? WaitingEmployeeId { get; }
        MasterEmployee WaitingEmployee { get; }
    }
}
