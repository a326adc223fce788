using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// The reports: the stored documents that match the filter, newest first. virtualPath heads the links to
    /// their files; the connection string is the one the settings hold (the reports read through the context).
    /// </summary>
    public interface IReportService
    {
        Task<List<ComplaintReportRowVM>> GetComplaintReport(ComplaintMasterReport filter, string virtualPath, int? userId, string connectionString);
        Task<List<AmendmentReportRowVM>> GetAmendmentReport(AmendmentReport filter, string virtualPath, int? userId, string connectionString);
        Task<List<QuotationReportRowVM>> GetQuotationReport(QuotationReportVM filter, string virtualPath, int? userId, string connectionString);
        Task<List<DisassemblyReportRowVM>> GetDisassemblyReport(DisassemblyReport filter, string virtualPath, int? userId, string connectionString);
        Task<List<CustomerMasterReportRowVM>> GetCustomerMasterReport(CustomerMasterReport filter, string virtualPath, int? userId, string connectionString);
        Task<List<FOCReportRowVM>> GetFOCReport(FOCReport filter, string virtualPath, int? userId, string connectionString);
        Task<List<COPSReportRowVM>> GetCopsReport(COPSReport filter, string virtualPath, int? userId, string connectionString);
        Task<List<DriveFlowReportRowVM>> GetDriveflowReport(DriveFlowReport filter, string virtualPath, int? userId, string connectionString);
        /// <summary>Every COPS status with the number of orders in the filter that have it.</summary>
        Task<List<COPSDashboardCountVM>> GetCopsDashboard(COPSDashboard filter, int? userId, string connectionString);
        /// <summary>The drive flows of the signed-in user's employee.</summary>
        Task<List<DriveFlowReportRowVM>> GetMyWorkingReport(DriveFlowWorkingReport filter, int? userId, string connectionString);
    }
}
