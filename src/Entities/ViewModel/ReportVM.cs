namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// The filter that every report takes: a field left empty does not narrow it. The dates are those of the
    /// document's creation, ToDate with its whole day; EmployeeId (a MasterEmployee) is the one that made the
    /// document or that it waits for.
    /// </summary>
    public class ReportFilterVM
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int? EmployeeId { get; set; }
    }

    /// <summary>The filter of a report of documents made for a customer: the customer, or its branch.</summary>
    public class CustomerReportFilterVM : ReportFilterVM
    {
        public int? MasterCustomerId { get; set; }
        public int? MasterBranchId { get; set; }
    }

    public class ComplaintMasterReport : CustomerReportFilterVM
    {
        public string SeedingComplaintStatusCode { get; set; }
        public int? MasterComplaintTypeId { get; set; }
        public int? MasterPlantId { get; set; }
    }

    public class AmendmentReport : CustomerReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
    }

    public class QuotationReportVM : CustomerReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public int? MasterSalesOfficeId { get; set; }
    }

    public class DisassemblyReport : CustomerReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
    }

    public class CustomerMasterReport : CustomerReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
        public int? MasterSalesOfficeId { get; set; }
    }

    public class FOCReport : CustomerReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
        public int? MasterFOCReasonId { get; set; }
    }

    public class COPSReport : ReportFilterVM
    {
        public string SeedingCopsStatusValue { get; set; }
    }

    /// <summary>The COPS orders in the filter, counted by status.</summary>
    public class COPSDashboard : ReportFilterVM
    {
    }

    /// <summary>A row of a report: the document, its customer, status, the employee it waits for and links to its files (under AppSettings:VirtualPath).</summary>
    public class ReportRowVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CustomerName { get; set; }
        public string Status { get; set; }
        public string WaitingEmployeeName { get; set; }
        public List<string> Attachments { get; set; }
    }

    public class ComplaintReportRowVM : ReportRowVM
    {
        public string ComplaintType { get; set; }
        public string Plant { get; set; }
        public string SalesOrderNo { get; set; }
        public string Description { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
    }

    public class AmendmentReportRowVM : ReportRowVM
    {
        public string OANo { get; set; }
        public string Remarks { get; set; }
    }

    public class QuotationReportRowVM : ReportRowVM
    {
        public DateTime Date { get; set; }
        public string SeedingQuotationTypeValue { get; set; }
        public string SeedingCurrencyTypeValue { get; set; }
        public decimal? TotalAmount { get; set; }
    }

    public class DisassemblyReportRowVM : ReportRowVM
    {
        public string OANo { get; set; }
        public string DocumentCreatorName { get; set; }
    }

    /// <summary>A customer: DocumentNo is its code, Status its approval status.</summary>
    public class CustomerMasterReportRowVM : ReportRowVM
    {
        public string SAPNo { get; set; }
        public string Branch { get; set; }
        public string SalesOffice { get; set; }
        public string SeedingCustomerTypeValue { get; set; }
        public string PaymentApprovalStatusValue { get; set; }
    }

    public class FOCReportRowVM : ReportRowVM
    {
        public string FOCReason { get; set; }
        public string SeedingOEFTypeValue { get; set; }
        public decimal TotalValue { get; set; }
    }

    public class COPSReportRowVM : ReportRowVM
    {
        public string Subject { get; set; }
        public string FlowCreatorName { get; set; }
        public List<string> OrderNumbers { get; set; }
    }

    public class COPSDashboardCountVM
    {
        public string Status { get; set; }
        public int Count { get; set; }
    }
}
