using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services
{
    /// <summary>
    /// The reports over the stored documents, each narrowed by the fields its filter carries. The drive-flow
    /// reports stand in ReportService.DriveFlow.cs.
    /// </summary>
    public partial class ReportService : IReportService
    {
        private static readonly string Waiting = ApprovalStatus.Waiting.ToString();
        private readonly IUnitOfWork _unitOfWork;

        public ReportService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        private IQueryable<T> Query<T>() where T : class => _unitOfWork.GetRepository<T>().Query();

        /// <summary>The documents, not deleted, made in the filter's dates.</summary>
        private IQueryable<T> Dated<T>(ReportFilterVM f) where T : BaseMasterEntity
        {
            // The end date counts in full. Example: a ToDate of the 10th, at any hour, keeps
            // documents made before midnight starting the 11th. FromDate is used with its time.
            DateTime? to = f.ToDate?.Date.AddDays(1);
            return Query<T>().Where(x => !x.IsDelete && (f.FromDate == null || x.CreatedDate >= f.FromDate) && (to == null || x.CreatedDate < to));
        }

        /// <summary>The user of the filter's employee (the CreatedBy of what that employee made); 0 where there is none.</summary>
        private int UserOf(ReportFilterVM f) => Query<MasterEmployee>().Where(e => e.Id == f.EmployeeId).Select(e => e.UserId).FirstOrDefault() ?? 0;

        public async Task<List<ComplaintReportRowVM>> GetComplaintReport(ComplaintMasterReport f, string virtualPath, int? userId, string connectionString)
        {
            int user = UserOf(f);
            var employees = Query<MasterEmployee>();
            // An employee matches as the one waited for, as the administrator, or through the user
            // that created the complaint.
            return await Dated<Complaint>(f)
                .Where(x => (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId) && (f.MasterBranchId == null || x.MasterCustomer.MasterBranchId == f.MasterBranchId)
                    && (f.EmployeeId == null || x.WaitingEmployeeId == f.EmployeeId || x.AdministratorId == f.EmployeeId || x.CreatedBy == user)
                    && (string.IsNullOrEmpty(f.SeedingComplaintStatusCode) || x.SeedingComplaintStatusCode == f.SeedingComplaintStatusCode)
                    && (f.MasterComplaintTypeId == null || x.MasterComplaintTypeId == f.MasterComplaintTypeId) && (f.MasterPlantId == null || x.MasterPlantId == f.MasterPlantId))
                .OrderByDescending(x => x.Id)
                .Select(x => new ComplaintReportRowVM
                {
                    Id = x.Id, DocumentNo = x.DocumentNo, CreatedDate = x.CreatedDate, CustomerName = x.MasterCustomer.Name, Status = x.SeedingComplaintStatusCode,
                    WaitingEmployeeName = employees.Where(e => e.Id == x.WaitingEmployeeId).Select(e => e.Name).FirstOrDefault(),
                    Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    ComplaintType = x.MasterComplaintType.Type, Plant = x.MasterPlant.Name, SalesOrderNo = x.SalesOrderNo, Description = x.Description,
                    SeedingApprovalStatusValue = x.SeedingApprovalStatusValue
                }).ToListAsync();
        }

        public async Task<List<AmendmentReportRowVM>> GetAmendmentReport(AmendmentReport f, string virtualPath, int? userId, string connectionString)
        {
            int user = UserOf(f);
            var employees = Query<MasterEmployee>();
            return await Dated<AmendmentHeader>(f)
                .Where(x => (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId) && (f.MasterBranchId == null || x.MasterCustomer.MasterBranchId == f.MasterBranchId)
                    && (f.EmployeeId == null || x.WaitingEmployeeId == f.EmployeeId || x.CreatedBy == user)
                    && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue))
                .OrderByDescending(x => x.Id)
                .Select(x => new AmendmentReportRowVM
                {
                    Id = x.Id, DocumentNo = x.DocumentNo, CreatedDate = x.CreatedDate, CustomerName = x.MasterCustomer.Name, Status = x.SeedingApprovalStatusValue,
                    WaitingEmployeeName = employees.Where(e => e.Id == x.WaitingEmployeeId).Select(e => e.Name).FirstOrDefault(),
                    Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    OANo = x.OANo, Remarks = x.Remarks
                }).ToListAsync();
        }

        /// <summary>A quotation waits for an employee in each of its approvals (PP, SD): the employee filter takes either.</summary>
        public async Task<List<QuotationReportRowVM>> GetQuotationReport(QuotationReportVM f, string virtualPath, int? userId, string connectionString)
        {
            int user = UserOf(f);
            var employees = Query<MasterEmployee>();
            // Only approvals now waiting count, so an employee who approved earlier finds the
            // quotation only if their user created it. The row names one employee with a waiting
            // approval, even where PP and SD wait for different employees.
            return await Dated<QuotationHeader>(f)
                .Where(x => (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId) && (f.MasterBranchId == null || x.MasterCustomer.MasterBranchId == f.MasterBranchId)
                    && (f.EmployeeId == null || x.Approvals.Any(a => a.WaitingEmployeeId == f.EmployeeId && a.SeedingApprovalStatusValue == Waiting) || x.CreatedBy == user)
                    && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue)
                    && (string.IsNullOrEmpty(f.SeedingQuotationTypeValue) || x.SeedingQuotationTypeValue == f.SeedingQuotationTypeValue)
                    && (f.MasterSalesOfficeId == null || x.MasterSalesOfficeId == f.MasterSalesOfficeId))
                .OrderByDescending(x => x.Id)
                .Select(x => new QuotationReportRowVM
                {
                    Id = x.Id, DocumentNo = x.QuoteNumber, CreatedDate = x.CreatedDate, CustomerName = x.MasterCustomer.Name, Status = x.SeedingApprovalStatusValue,
                    WaitingEmployeeName = employees.Where(e => x.Approvals.Any(a => a.WaitingEmployeeId == e.Id && a.SeedingApprovalStatusValue == Waiting)).Select(e => e.Name).FirstOrDefault(),
                    Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    Date = x.Date, SeedingQuotationTypeValue = x.SeedingQuotationTypeValue, SeedingCurrencyTypeValue = x.SeedingCurrencyTypeValue,
                    TotalAmount = x.QuotationDetails.Sum(d => d.TotalLineAmount)
                }).ToListAsync();
        }

        public async Task<List<DisassemblyReportRowVM>> GetDisassemblyReport(DisassemblyReport f, string virtualPath, int? userId, string connectionString)
        {
            int user = UserOf(f);
            return await Dated<DisassemblyHeader>(f)
                .Where(x => (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId) && (f.MasterBranchId == null || x.MasterCustomer.MasterBranchId == f.MasterBranchId)
                    && (f.EmployeeId == null || x.WaitingEmployeeId == f.EmployeeId || x.DocumentCreatorId == f.EmployeeId || x.CreatedBy == user)
                    && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue))
                .OrderByDescending(x => x.Id)
                .Select(x => new DisassemblyReportRowVM
                {
                    Id = x.Id, DocumentNo = x.DocumentNo, CreatedDate = x.CreatedDate, CustomerName = x.MasterCustomer.Name, Status = x.SeedingApprovalStatusValue,
                    WaitingEmployeeName = x.WaitingEmployee.Name, Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    OANo = x.OANo, DocumentCreatorName = x.DocumentCreator.Name
                }).ToListAsync();
        }

        /// <summary>The employee filter takes the customer's approver or its payment terms' approver.</summary>
        public async Task<List<CustomerMasterReportRowVM>> GetCustomerMasterReport(CustomerMasterReport f, string virtualPath, int? userId, string connectionString)
        {
            int user = UserOf(f);
            var employees = Query<MasterEmployee>();
            var branches = Query<MasterBranch>();
            var salesOffices = Query<MasterSalesOffice>();
            // The row's waiting employee is the customer's approver only, not the payment terms'
            // approver. Its document number is the customer code.
            return await Dated<MasterCustomer>(f)
                .Where(x => (f.MasterCustomerId == null || x.Id == f.MasterCustomerId) && (f.MasterBranchId == null || x.MasterBranchId == f.MasterBranchId)
                    && (f.EmployeeId == null || x.WaitingEmployeeId == f.EmployeeId || x.PaymentTypeWaitingEmployeeId == f.EmployeeId || x.CreatedBy == user)
                    && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue)
                    && (f.MasterSalesOfficeId == null || x.MasterSalesOfficeId == f.MasterSalesOfficeId))
                .OrderByDescending(x => x.Id)
                .Select(x => new CustomerMasterReportRowVM
                {
                    Id = x.Id, DocumentNo = x.CustomerCode, CreatedDate = x.CreatedDate, CustomerName = x.Name, Status = x.SeedingApprovalStatusValue,
                    WaitingEmployeeName = employees.Where(e => e.Id == x.WaitingEmployeeId).Select(e => e.Name).FirstOrDefault(),
                    Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    SAPNo = x.SAPNo, Branch = branches.Where(b => b.Id == x.MasterBranchId).Select(b => b.Name).FirstOrDefault(),
                    SalesOffice = salesOffices.Where(s => s.Id == x.MasterSalesOfficeId).Select(s => s.Name).FirstOrDefault(),
                    SeedingCustomerTypeValue = x.SeedingCustomerTypeValue, PaymentApprovalStatusValue = x.PaymentApprovalStatusValue
                }).ToListAsync();
        }

        public async Task<List<FOCReportRowVM>> GetFOCReport(FOCReport f, string virtualPath, int? userId, string connectionString)
        {
            int user = UserOf(f);
            return await Dated<FOCHeader>(f)
                .Where(x => (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId) && (f.MasterBranchId == null || x.MasterCustomer.MasterBranchId == f.MasterBranchId)
                    && (f.EmployeeId == null || x.WaitingEmployeeId == f.EmployeeId || x.CreatedBy == user)
                    && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue)
                    && (f.MasterFOCReasonId == null || x.MasterFOCReasonId == f.MasterFOCReasonId))
                .OrderByDescending(x => x.Id)
                .Select(x => new FOCReportRowVM
                {
                    Id = x.Id, DocumentNo = x.DocumentNo, CreatedDate = x.CreatedDate, CustomerName = x.MasterCustomer.Name, Status = x.SeedingApprovalStatusValue,
                    WaitingEmployeeName = x.WaitingEmployee.Name, Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    FOCReason = x.MasterFOCReason.Name, SeedingOEFTypeValue = x.SeedingOEFTypeValue, TotalValue = x.Details.Sum(d => d.Value)
                }).ToListAsync();
        }

        /// <summary>The orders made in the filter's dates whose creator or current user is the filter's employee.</summary>
        private IQueryable<COPSHeader> Cops(ReportFilterVM f)
        {
            int user = UserOf(f);
            // Shared by the report and the dashboard so that both apply the same dates and
            // employee filter.
            return Dated<COPSHeader>(f).Where(x => f.EmployeeId == null || x.WaitingUserId == f.EmployeeId || x.FlowCreatorId == f.EmployeeId || x.CreatedBy == user);
        }

        public async Task<List<COPSReportRowVM>> GetCopsReport(COPSReport f, string virtualPath, int? userId, string connectionString)
        {
            // The status filter applies to the report only; the dashboard counts every status.
            return await Cops(f).Where(x => string.IsNullOrEmpty(f.SeedingCopsStatusValue) || x.SeedingCopsStatusValue == f.SeedingCopsStatusValue)
                .OrderByDescending(x => x.Id)
                .Select(x => new COPSReportRowVM
                {
                    Id = x.Id, DocumentNo = x.DocumentNo, CreatedDate = x.CreatedDate, Status = x.SeedingCopsStatusValue,
                    WaitingEmployeeName = x.WaitingUser.Name, Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    Subject = x.Subject, FlowCreatorName = x.FlowCreator.Name, OrderNumbers = x.OrderNumbers.Select(o => o.OrderNumber).ToList()
                }).ToListAsync();
        }

        public async Task<List<COPSDashboardCountVM>> GetCopsDashboard(COPSDashboard f, int? userId, string connectionString)
        {
            // A null status is keyed as the empty string, since a dictionary key cannot be null.
            var counts = await Cops(f).GroupBy(x => x.SeedingCopsStatusValue).Select(g => new { g.Key, Count = g.Count() }).ToDictionaryAsync(x => x.Key ?? string.Empty, x => x.Count);
            var statuses = await Query<SeedingCOPSStatus>().OrderBy(x => x.Id).Select(x => x.Code).ToListAsync();
            // One entry per status in SeedingCOPSStatus, in Id order, with 0 where no order has
            // it. Counts of statuses not listed there are dropped.
            return statuses.Select(x => new COPSDashboardCountVM { Status = x, Count = counts.GetValueOrDefault(x) }).ToList();
        }
    }
}
