namespace PeldaTec.Entities.ViewModel
{
    /// <summary>An FOC in the lists, with the names of what it points at.</summary>
    public class FOCHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public int MasterCustomerId { get; set; }
        public string MasterCustomerName { get; set; }
        public string SeedingOEFTypeValue { get; set; }
        public int MasterFOCReasonId { get; set; }
        public string MasterFOCReasonName { get; set; }
        public int? MasterWarrantyTypeId { get; set; }
        public string MasterWarrantyType { get; set; }
        public int? MasterSEWFOCSupplyId { get; set; }
        public string MasterSEWFOCSupplyName { get; set; }
        public string Remarks { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string WaitingEmployeeName { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<FOCAttachmentVM> Attachments { get; set; }
    }

    /// <summary>One FOC with its lines and approval history; printType is the title of its PDF.</summary>
    public class FOCHeaderByIdVM : FOCHeaderVM
    {
        public List<FOCDetailVM> Details { get; set; }
        public List<ViewApprovalHistoryVM> ApprovalHistory { get; set; }
        public string printType { get; set; }
    }

    public class CreateFOCHeaderVM
    {
        public int MasterCustomerId { get; set; }
        public string SeedingOEFTypeValue { get; set; }
        public int MasterFOCReasonId { get; set; }
        public int? MasterWarrantyTypeId { get; set; }
        public int? MasterSEWFOCSupplyId { get; set; }
        public string Remarks { get; set; }
        public List<FOCDetailVM> Details { get; set; }
        public List<FOCAttachmentVM> FOCAttachmentList { get; set; }
    }

    /// <summary>An edit: lines with an id change, lines without one are added, the lines it leaves out go.</summary>
    public class EditFOCHeaderVM : CreateFOCHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        /// <summary>Edit even where another user has the record open.</summary>
        public bool? IsForceEdit { get; set; }
    }

    public class FOCDetailVM
    {
        public int Id { get; set; }
        public string MaterialNo { get; set; }
        public string Description { get; set; }
        public string SerialNo { get; set; }
        public int Quantity { get; set; }
        public decimal Value { get; set; }
    }

    /// <summary>An attachment of an FOC; Attachment is the file an add or edit sends.</summary>
    public class FOCAttachmentVM : DocumentAttachmentVM
    {
    }

    public class ViewFOCByFilterVM
    {
        public string DocumentNo { get; set; }
        public int? MasterCustomerId { get; set; }
        public int? MasterFOCReasonId { get; set; }
        public string SeedingOEFTypeValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
    }

    /// <summary>An approval step of an FOC: what is done (ToApprove, ToReject or SendBack), with remarks.</summary>
    public class FOCApprovalHistoryVM : ApprovalEventVM
    {
        public int FOCHeaderId { get; set; }
        public string OEFTypeValue { get; set; }
    }
}
