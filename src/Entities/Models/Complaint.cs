using PeldaTec.Entities.Common;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A customer's complaint about a plant's units. Its status (SeedingComplaintStatusCode) decides whom it
    /// waits for: in progress its administrator, redirected its level A administrator, sent for approval its
    /// first approver (all MasterEmployee ids); a draft waits for no one.
    /// </summary>
    public class Complaint : BaseMasterEntity
    {
        public string DocumentNo { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public MasterComplaintType MasterComplaintType { get; set; }
        public int? MasterPlantId { get; set; }
        public MasterPlant MasterPlant { get; set; }
        public int? MasterCustomerId { get; set; }
        public MasterCustomer MasterCustomer { get; set; }
        public string SalesOrderNo { get; set; }
        public string Description { get; set; }
        public int? LeadTime { get; set; }
        public decimal? ProductionLoss { get; set; }
        public string PrototypeApprovalComplaintStatus { get; set; }
        public string SeedingComplaintStatusCode { get; set; }
        public string SeedingComplaintAcceptedStatusCode { get; set; }
        public int? AdministratorId { get; set; }
        public int? LevelAAdministratorEmployeeId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public List<ComplaintDetail> Details { get; set; }
        public List<ComplaintAttachment> Attachments { get; set; }
    }

    /// <summary>A unit that the complaint is about.</summary>
    public class ComplaintDetail
    {
        public int Id { get; set; }
        public int ComplaintId { get; set; }
        public string UnitSerialNumber { get; set; }
        public string UnitDescription { get; set; }
        public int? Quantity { get; set; }
    }

    /// <summary>A file of the complaint; FilePath is under AppSettings:FilePath.</summary>
    public class ComplaintAttachment
    {
        public int Id { get; set; }
        public int ComplaintId { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>One step of a complaint's approval (employees are MasterEmployee ids).</summary>
    public class ComplaintApprovalHistory : ApprovalHistory
    {
        public int ComplaintId { get; set; }
        public int? CreatedBy { get; set; }
    }

    public class SeedingComplaintStatus : SeedingEntity { }
    public class SeedingComplaintAcceptedStatus : SeedingEntity { }

    /// <summary>The address a mail goes to.</summary>
    public class EmailAddress
    {
        public string Address { get; set; }
    }
}
