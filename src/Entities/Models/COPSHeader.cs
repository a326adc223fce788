using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A COPS order: a customer's order received by mail (or entered), under its subject, with the order numbers
    /// found for it and its attachments. FlowCreatorId and WaitingUserId are MasterEmployee ids: who brought it in,
    /// and whom it waits for; IsTransferred, that it came to that employee by a transfer.
    /// Its status is a SeedingCOPSStatus code (a CopsStatus).
    /// </summary>
    public class COPSHeader : BaseMasterEntity
    {
        public string DocumentNo { get; set; }
        public string Subject { get; set; }
        public string MessageId { get; set; }
        public string FromServiceEmailId { get; set; }
        public string FlowEmailBody { get; set; }
        public bool CreatedFromEmailService { get; set; }
        public string SeedingCopsStatusValue { get; set; }
        public int? FlowCreatorId { get; set; }
        public MasterEmployee FlowCreator { get; set; }
        public int? WaitingUserId { get; set; }
        public MasterEmployee WaitingUser { get; set; }
        public bool IsTransferred { get; set; }
        public List<COPSOrderNumber> OrderNumbers { get; set; }
        public List<COPSAttachment> Attachments { get; set; }
        public List<COPSHistory> History { get; set; }
    }

    public class COPSOrderNumber
    {
        public int Id { get; set; }
        public int COPSHeaderId { get; set; }
        public string OrderNumber { get; set; }
        public bool? IsFlowAssigned { get; set; }
    }

    public class COPSAttachment : DocumentAttachment
    {
        public int COPSHeaderId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }

    /// <summary>What was done to a COPS order (Event), by whom (UserName), and whom it went from and to (MasterEmployee ids).</summary>
    public class COPSHistory
    {
        public int Id { get; set; }
        public int COPSHeaderId { get; set; }
        public string Event { get; set; }
        public string SeedingCopsStatusValue { get; set; }
        public int? FromEmployeeId { get; set; }
        public int? ToEmployeeId { get; set; }
        public string UserName { get; set; }
        public string Remarks { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A document of another module (a quotation, an FOC) that was converted to the COPS order DocumentNo.</summary>
    public class COPSConversionHistory
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public string ModuleName { get; set; }
        public int? ConvertedId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A mail that the COPS mail reader has handled, by its uid in the mailbox.</summary>
    public class MailLogCOPS
    {
        public int Id { get; set; }
        public string MailUid { get; set; }
        public string MessageId { get; set; }
        public string Subject { get; set; }
        public string FromEmail { get; set; }
        public string Status { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class SeedingCOPSStatus : SeedingEntity { }

    /// <summary>The codes of the SeedingCOPSStatus rows.</summary>
    public enum CopsStatus
    {
        Pending,
        Accepted,
        Transferred,
        De_Duplicated,
        Approved,
        Closed
    }
}
