using System.ComponentModel.DataAnnotations;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// A new COPS order. FlowCreatorId is the user who brings it in; an order that the mail reader sends
    /// (FromServiceEmailId, its MessageId) carries its files as JSON in EmailServiceAttachments. ModuleName and
    /// ConvertedId name the document it is converted from; IsEmailtoFlow, whether its mails go out.
    /// </summary>
    public class CreateCopsHeaderVM
    {
        [Required]
        public string Subject { get; set; }
        public string MessageId { get; set; }
        public string FromServiceEmailId { get; set; }
        public string FlowEmailBody { get; set; }
        public string EmailServiceAttachments { get; set; }
        public bool CreatedFromEmailService { get; set; }
        public string SeedingCopsStatusValue { get; set; }
        public int? FlowCreatorId { get; set; }
        public bool IsEmailtoFlow { get; set; }
        public string ModuleName { get; set; }
        public int? ConvertedId { get; set; }
        public IList<COPSAttachmentModelVM> COPSAttachmentList { get; set; }
    }

    /// <summary>An edit: attachments with an id keep their file and take the validity given; the order numbers given replace the order's.</summary>
    public class EditCopsHeaderVM : CreateCopsHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public bool? IsForceEdit { get; set; }
        public List<COPSOrderNumberVM> OrderNumberList { get; set; }
    }

    /// <summary>An attachment as an add or edit sends it: a file, or the path of a stored one (under VirtualPath).</summary>
    public class COPSAttachmentModelVM : AttachmentModelVM
    {
    }

    /// <summary>An attachment stored for a COPS order; FilePath is under AppSettings:FilePath.</summary>
    public class COPSAttachmentVM : StoredAttachmentVM
    {
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }

    public class ViewCOPSAttachmentVM : COPSAttachmentVM
    {
        public int Id { get; set; }
    }

    public class COPSOrderNumberVM
    {
        public int? Id { get; set; }
        public string OrderNumber { get; set; }
        public bool? IsFlowAssigned { get; set; }
    }

    /// <summary>A COPS order in the lists, with the names of its employees.</summary>
    public class ViewCopsHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public string Subject { get; set; }
        public string MessageId { get; set; }
        public string FromServiceEmailId { get; set; }
        public bool CreatedFromEmailService { get; set; }
        public string SeedingCopsStatusValue { get; set; }
        public int? FlowCreatorId { get; set; }
        public string FlowCreatorName { get; set; }
        public int? WaitingUserId { get; set; }
        public string WaitingUserName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<ViewCOPSAttachmentVM> Attachments { get; set; }
    }

    /// <summary>One COPS order with its mail body, order numbers and history.</summary>
    public class ViewCopsHeaderByIdVM : ViewCopsHeaderVM
    {
        public string FlowEmailBody { get; set; }
        public List<COPSOrderNumberVM> OrderNumberList { get; set; }
        public List<ViewCOPSHistoryVM> History { get; set; }
    }

    public class ViewCOPSHistoryVM
    {
        public string Event { get; set; }
        public string SeedingCopsStatusValue { get; set; }
        public string FromEmployee { get; set; }
        public string ToEmployee { get; set; }
        public string UserName { get; set; }
        public string Remarks { get; set; }
        public string CreatedDate { get; set; }
    }

    public class ViewCOPSByFilterVM
    {
        public string DocumentNo { get; set; }
        public string Subject { get; set; }
        public string SeedingCopsStatusValue { get; set; }
    }

    /// <summary>COPS orders handed to another employee (TransferToUserId, a MasterEmployee id).</summary>
    public class TransferCopsVM
    {
        [Required]
        public List<int> CopsHeaderIds { get; set; }
        public int TransferToUserId { get; set; }
        public string Remarks { get; set; }
    }

    public class AcceptrCopsVM
    {
        public int CopsHeaderId { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>What became of a COPS order: its status (CopsStatus), subject and the employees to mail.</summary>
    public class CopsResponseVM : ApprovalResponseVM
    {
        public string CopsStatus { get; set; }
        public string CopsSubject { get; set; }
    }

    /// <summary>A quotation's or FOC's data for a new COPS order, with its attachments and its PDF.</summary>
    public class ConversionToCops
    {
        public int ConvertedId { get; set; }
        public string DocumentNo { get; set; }
        public int MasterCustomerId { get; set; }
        public string MasterCustomerName { get; set; }
        public string Remarks { get; set; }
        public int? FlowCreatorId { get; set; }
        public List<AttachmentToFlowVM> Attachments { get; set; } = new List<AttachmentToFlowVM>();
    }

    /// <summary>An attachment handed on to a COPS order or a flow; FilePath is under AppSettings:FilePath; CreatedDate is Date as the lists show it.</summary>
    public class AttachmentToFlowVM : AttachmentVM
    {
        public int Id { get; set; }
        public string CreatedDate { get; set; }
    }

    public class CreateMailLogCOPSVM
    {
        [Required]
        public string MailUid { get; set; }
        public string MessageId { get; set; }
        public string Subject { get; set; }
        public string FromEmail { get; set; }
        public string Status { get; set; }
    }

    public class ViewMailLogCOPSVM : CreateMailLogCOPSVM
    {
        public int Id { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
