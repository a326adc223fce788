using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A disassembly report of a customer's units: its lines, attachments and approval. DocumentCreatorId and
    /// WaitingEmployeeId are MasterEmployee ids (its creator, and whom its approval waits for).
    /// </summary>
    public class DisassemblyHeader : BaseMasterEntity, IWaitingDocument
    {
        public string DocumentNo { get; set; }
        public int MasterCustomerId { get; set; }
        public MasterCustomer MasterCustomer { get; set; }
        public string OANo { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        /// <summary>Converted to a flow, of this order number.</summary>
        public bool IsConvertedToFlow { get; set; }
        public string FlowOrderNumber { get; set; }
        public int? DocumentCreatorId { get; set; }
        public MasterEmployee DocumentCreator { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public MasterEmployee WaitingEmployee { get; set; }
        public List<DisassemblyDetail> Details { get; set; }
        public List<DisassemblyAttachment> Attachments { get; set; }
    }

    /// <summary>A line of a disassembly report: one unit, its damage, backup and cost of disassembly.</summary>
    public class DisassemblyDetail
    {
        public int Id { get; set; }
        public int DisassemblyHeaderId { get; set; }
        public string SerialNo { get; set; }
        public int? MasterUnitDamageId { get; set; }
        public MasterUnitDamage MasterUnitDamage { get; set; }
        public int? MasterBackupTypeId { get; set; }
        public MasterBackupType MasterBackupType { get; set; }
        public int? MasterCostOfDisassemblyId { get; set; }
        public MasterCostOfDisassembly MasterCostOfDisassembly { get; set; }
    }

    public class DisassemblyAttachment : DocumentAttachment
    {
        public int DisassemblyHeaderId { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>One step of a report's approval: who acted (FromEmployeeId), what they did, and whom it went to.</summary>
    public class DisassemblyApprovalHistory : ApprovalHistory
    {
        public int DisassemblyHeaderId { get; set; }
        public int? CreatedBy { get; set; }
    }
}
