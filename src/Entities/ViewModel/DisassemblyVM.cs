namespace PeldaTec.Entities.ViewModel
{
    /// <summary>A new disassembly report, with its lines and the files to attach.</summary>
    public class CreateDisassemblyHeaderVM
    {
        public int MasterCustomerId { get; set; }
        public string OANo { get; set; }
        public List<DisassemblyDetailVM> Details { get; set; }
        public List<DisassemblyAttachmentVM> DisassemblyAttachmentList { get; set; }
    }

    /// <summary>A report's edit: its lines replace the stored ones; attachments without an id are added.</summary>
    public class EditDisassemblyHeaderVM : CreateDisassemblyHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class DisassemblyDetailVM
    {
        public string SerialNo { get; set; }
        public int? MasterUnitDamageId { get; set; }
        public string MasterUnitDamageName { get; set; }
        public int? MasterBackupTypeId { get; set; }
        public string MasterBackupTypeType { get; set; }
        public int? MasterCostOfDisassemblyId { get; set; }
        public string MasterCostOfDisassemblyName { get; set; }
    }

    /// <summary>An attachment: the file sent (Attachment), or where the controller stored it (FilePath).</summary>
    public class DisassemblyAttachmentVM : DocumentAttachmentVM
    {
    }

    /// <summary>A report in the lists, with its customer's and employees' names and its attachments.</summary>
    public class ViewDisassemblyHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public int MasterCustomerId { get; set; }
        public string MasterCustomerName { get; set; }
        public string OANo { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? DocumentCreatorId { get; set; }
        public string DocumentCreatorName { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string WaitingEmployeeName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<ViewAttachmentVM> Attachments { get; set; }
    }

    /// <summary>A report with its lines and approval history; printType is the title of its PDF.</summary>
    public class ViewDisassemblyHeaderByIdVM : ViewDisassemblyHeaderVM
    {
        public List<DisassemblyDetailVM> Details { get; set; }
        public List<ViewApprovalHistoryVM> ApprovalHistory { get; set; }
        public string printType { get; set; }
    }

    /// <summary>Each field given narrows the list (the document number: contains it).</summary>
    public class ViewDisassemblyByFilterVM
    {
        public string DocumentNo { get; set; }
        public int? MasterCustomerId { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
    }

    /// <summary>
    /// An approver's step on a report (an ApprovalEvent: Approval, Rejection, SendBack, or Submit), with the
    /// customer's name and order number for the mails.
    /// </summary>
    public class DisassemblyApprovalHistoryVM : ApprovalEventVM
    {
        public int DisassemblyHeaderId { get; set; }
        public string CustomerName { get; set; }
        public string OANo { get; set; }
    }
}
