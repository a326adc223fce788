using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An amendment (a change order request) of a customer's order (OANo), with its lines, attachments and approval:
    /// it waits for WaitingEmployeeId (a MasterEmployee id) while its status is Waiting. FromUserId is the user who raised it.
    /// </summary>
    public class AmendmentHeader : BaseMasterEntity
    {
        public string DocumentNo { get; set; }
        public int? MasterCustomerId { get; set; }
        public MasterCustomer MasterCustomer { get; set; }
        public string OANo { get; set; }
        public int? MasterBackupTypeId { get; set; }
        public string Remarks { get; set; }
        public int? FromUserId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        /// <summary>Converted to a flow, of this order number.</summary>
        public bool IsConvertedToFlow { get; set; }
        public string FlowOrderNumber { get; set; }
        public List<AmendmentDetail> Details { get; set; }
        public List<AmendmentAttachment> Attachments { get; set; }
    }

    /// <summary>A line of an amendment: what it changes (an amendment type and its detail).</summary>
    public class AmendmentDetail
    {
        public int Id { get; set; }
        public int AmendmentHeaderId { get; set; }
        public int? MasterAmendmentTypeId { get; set; }
        public MasterAmendmentType MasterAmendmentType { get; set; }
        public int? MasterAmendmentTypeDetailId { get; set; }
        public MasterAmendmentTypeDetail MasterAmendmentTypeDetail { get; set; }
        public string Description { get; set; }
    }

    public class AmendmentAttachment : DocumentAttachment
    {
        public int AmendmentHeaderId { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>One step of an amendment's approval: the employee it waited for, what was done, and whom it went to.</summary>
    public class AmendmentApprovalHistory : ApprovalHistory
    {
        public int AmendmentHeaderId { get; set; }
    }
}
