using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// An FOC (free of cost) document: what a customer gets free, and why. Its approval waits for a MasterEmployee
    /// (WaitingEmployeeId) since WaitingFromDate.
    /// </summary>
    public class FOCHeader : BaseMasterEntity, IWaitingDocument
    {
        public string DocumentNo { get; set; }
        public int MasterCustomerId { get; set; }
        public MasterCustomer MasterCustomer { get; set; }
        public string SeedingOEFTypeValue { get; set; }
        public int MasterFOCReasonId { get; set; }
        public MasterFOCReason MasterFOCReason { get; set; }
        public int? MasterWarrantyTypeId { get; set; }
        public MasterWarrantyType MasterWarrantyType { get; set; }
        public int? MasterSEWFOCSupplyId { get; set; }
        public MasterSEWFOCSupply MasterSEWFOCSupply { get; set; }
        public string Remarks { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public MasterEmployee WaitingEmployee { get; set; }
        public DateTime? WaitingFromDate { get; set; }
        public bool IsConvertedToFlow { get; set; }
        public List<FOCDetail> Details { get; set; }
        public List<FOCAttachment> Attachments { get; set; }
    }

    /// <summary>A line of an FOC: the material given free.</summary>
    public class FOCDetail
    {
        public int Id { get; set; }
        public int FOCHeaderId { get; set; }
        public string MaterialNo { get; set; }
        public string Description { get; set; }
        public string SerialNo { get; set; }
        public int Quantity { get; set; }
        public decimal Value { get; set; }
    }

    public class FOCAttachment : DocumentAttachment
    {
        public int FOCHeaderId { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>One step of an FOC's approval: who acted (MasterEmployee ids), what they did, and whom it went to.</summary>
    public class FOCApprovalHistory : ApprovalHistory
    {
        public int FOCHeaderId { get; set; }
        public int? CreatedBy { get; set; }
    }
}
