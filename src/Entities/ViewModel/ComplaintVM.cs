using Microsoft.AspNetCore.Http;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>A complaint in the lists, with the names of what it points at and its files.</summary>
    public class ComplaintVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public string ComplaintType { get; set; }
        public int? MasterPlantId { get; set; }
        public string Plant { get; set; }
        public int? MasterCustomerId { get; set; }
        public string CustomerName { get; set; }
        public string SalesOrderNo { get; set; }
        public string Description { get; set; }
        public int? LeadTime { get; set; }
        public decimal? ProductionLoss { get; set; }
        public string SeedingComplaintStatusCode { get; set; }
        public string ComplaintStatusValue { get; set; }
        public string SeedingComplaintAcceptedStatusCode { get; set; }
        public string ComplaintAcceptedStatusValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public int? AdministratorId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>The name of whoever made or last changed the complaint.</summary>
        public string ModifyByFullName { get; set; }
        public List<ViewAttachmentVM> Attachments { get; set; }
    }

    /// <summary>One complaint, with its units and approval history; printType heads its PDF.</summary>
    public class ComplaintByIdVM : ComplaintVM
    {
        public string printType { get; set; }
        public List<ComplaintDetailVM> Details { get; set; }
        public List<ViewApprovalHistoryVM> ApprovalHistory { get; set; }
        /// <summary>The units' serial numbers and descriptions, as the summary of a conversion to a flow shows them.</summary>
        public string UnitSerialNumber => string.Join(", ", Details?.Select(x => x.UnitSerialNumber) ?? Enumerable.Empty<string>());
        public string UnitDescription => string.Join(", ", Details?.Select(x => x.UnitDescription) ?? Enumerable.Empty<string>());
        /// <summary>The fields of the summary of a conversion to a flow that the complaint does not keep.</summary>
        public string Branch { get; set; }
        public string IsBoxQtyAffected { get; set; }
        public string RootCause { get; set; }
        public string Correction { get; set; }
        public string CorrectiveAction { get; set; }
        public string CauserResponse { get; set; }
        public string OtherResponsibility { get; set; }
        public string GCOMin { get; set; }
        public string SRFSRSId { get; set; }
        public string BranchDebitDetail { get; set; }
        public string CorrectionPlant { get; set; }
        public string CAPADate { get; set; }
        public string TransporterTerm { get; set; }
    }

    public class ComplaintDetailVM
    {
        public string UnitSerialNumber { get; set; }
        public string UnitDescription { get; set; }
        public int? Quantity { get; set; }
    }

    /// <summary>
    /// A new complaint (a form, with its files). The administrator, where not given, is the one of its type and
    /// plant; the codes name the mail templates of its mails.
    /// </summary>
    public class CreateComplaintVM
    {
        public string DocumentNo { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public int? MasterPlantId { get; set; }
        public int? MasterCustomerId { get; set; }
        public string SalesOrderNo { get; set; }
        public string Description { get; set; }
        public int? LeadTime { get; set; }
        public decimal? ProductionLoss { get; set; }
        public string PrototypeApprovalComplaintStatus { get; set; }
        public string SeedingComplaintStatusCode { get; set; }
        public string SeedingComplaintRedirectedStatusCode { get; set; }
        public int RequestorId { get; set; }
        public int? RequestorEmployeeId { get; set; }
        public int? AdministratorId { get; set; }
        public int? LevelAAdministratorEmployeeId { get; set; }
        public int? firstAproverId { get; set; }
        public string MailRequestAcceptCode { get; set; }
        public string MailRequestRedirectCode { get; set; }
        public List<ComplaintDetailVM> Details { get; set; }
        public List<IFormFile> Files { get; set; }
    }

    public class EditComplaintVM : CreateComplaintVM
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int? LevelAAdministratorDepartmentId { get; set; }
    }

    public class ViewComplaintByFilterVM
    {
        public string DocumentNo { get; set; }
        public int? MasterComplaintTypeId { get; set; }
        public int? MasterPlantId { get; set; }
        public int? MasterCustomerId { get; set; }
        public string SeedingComplaintStatusCode { get; set; }
    }

    /// <summary>What became of a complaint's approval step; IsEmail where its waiting employee is to be mailed.</summary>
    public class ComplaintApprovalResponseVM : ApprovalResponseVM
    {
        public bool IsEmail { get; set; }
        public string ComplaintType { get; set; }
        public string ComplaintStatus { get; set; }
    }
}
