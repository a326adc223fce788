using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services
{
    /// <summary>
    /// The drive-flow reports: the flows made in the filter's dates, in its status.
    /// </summary>
    public partial class ReportService
    {
        public Task<List<DriveFlowReportRowVM>> GetDriveflowReport(DriveFlowReport f, string virtualPath, int? userId, string connectionString)
        {
            // userId and connectionString are not used. An unset branch takes every branch.
            return Flows(f, f.SeedingApprovalStatusValue, f.EmployeeId, virtualPath, x => f.MasterBranchId == null || x.MasterBranchId == f.MasterBranchId);
        }

        /// <summary>The flows that the signed-in user's employee made or that wait for it.</summary>
        public Task<List<DriveFlowReportRowVM>> GetMyWorkingReport(DriveFlowWorkingReport f, int? userId, string connectionString)
        {
            // 0, not null, where the user has no employee. The employee filter below then still
            // applies and matches only flows of employee 0.
            int employeeId = Query<MasterEmployee>().Where(e => e.UserId == userId).Select(e => e.Id).FirstOrDefault();
            return Flows(f, f.SeedingApprovalStatusValue, employeeId, null, x => true);
        }

        /// <summary>
        /// narrow is an expression so that it runs in the database with the rest of the query.
        /// </summary>
        private Task<List<DriveFlowReportRowVM>> Flows(ReportFilterVM f, string status, int? employeeId, string virtualPath, System.Linq.Expressions.Expression<Func<DriveFlowHeader, bool>> narrow)
        {
            return Dated<DriveFlowHeader>(f).Where(narrow)
                .Where(x => (employeeId == null || x.WaitingUserId == employeeId || x.FlowCreatorId == employeeId)
                    && (string.IsNullOrEmpty(status) || x.SeedingApprovalStatusValue == status))
                .OrderByDescending(x => x.Id)
                .Select(x => new DriveFlowReportRowVM
                {
                    Id = x.Id, DocumentNo = x.DocumentNo, CreatedDate = x.CreatedDate, Status = x.SeedingApprovalStatusValue,
                    WaitingEmployeeName = x.WaitingUser.Name, Attachments = x.Attachments.Select(a => virtualPath + "/" + a.FilePath).ToList(),
                    Subject = x.Subject, OrderNumber = x.OrderNumber, Branch = x.MasterBranch.Name, SubDepartment = x.MasterSubDepartment.Name,
                    FlowCreatorName = x.FlowCreator.Name
                }).ToListAsync();
        }
    }
}
