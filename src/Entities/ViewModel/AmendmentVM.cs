namespace PeldaTec.Entities.ViewModel
{
    /// <summary>An amendment as Add takes it (a form): WaitingEmployeeId names the employee who approves it first.</summary>
    public class CreateAmendmentHeaderVM
    {
        public int? MasterCustomerId { get; set; }
        public string OANo { get; set; }
        public int? MasterBackupTypeId { get; set; }
        public string Remarks { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public List<AmendmentDetailVM> Details { get; set; }
        public List<AmendmentAttachmentVM> AmendmentAttachmentList { get; set; }
    }

    /// <summary>Its lines stand for the amendment's lines; its attachment list adds the new files (those without an id).</summary>
    public class EditAmendmentHeaderVM : CreateAmendmentHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    public class AmendmentDetailVM
    {
        public int? MasterAmendmentTypeId { get; set; }
        public string MasterAmendmentType { get; set; }
        public int? MasterAmendmentTypeDetailId { get; set; }
        public string MasterAmendmentTypeDetail { get; set; }
        public string Description { get; set; }
    }

    /// <summary>An attachment: in a form, its file (Attachment); stored, its FilePath under AppSettings:FilePath.</summary>
    public class AmendmentAttachmentVM : DocumentAttachmentVM
    {
    }

    public class ViewAmendmentHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public int? MasterCustomerId { get; set; }
        public string MasterCustomerName { get; set; }
        public string OANo { get; set; }
        public int? MasterBackupTypeId { get; set; }
        public string Remarks { get; set; }
        public int? FromUserId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<AmendmentDetailVM> Details { get; set; }
        public List<AmendmentAttachmentVM> Attachments { get; set; }
    }

    /// <summary>An amendment with its approval history, the names of its backup type and approver, and the title of its PDF (printType).</summary>
    public class ViewAmendmentHeaderByIdVM : ViewAmendmentHeaderVM
    {
        public string MasterBackupType { get; set; }
        public string WaitingEmployee { get; set; }
        public List<ViewApprovalHistoryVM> ApprovalHistory { get; set; }
        public string printType { get; set; }
    }

    /// <summary>Each field given narrows the list (text: contains it, in any case).</summary>
    public class ViewAmendmentByFilterVM
    {
        public string DocumentNo { get; set; }
        public string OANo { get; set; }
        public int? MasterCustomerId { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
    }
}
