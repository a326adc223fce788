using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services
{
    /// <summary>
    /// The drive-flow reports. On this branch DriveFlowHeader holds only its Id and is not in the context:
    /// these two answer no rows until the drive-flow entities (step 17) are there to query.
    /// </summary>
    public partial class ReportService
    {
        public Task<List<ReportRowVM>> GetDriveflowReport(DriveFlowReport f, string virtualPath, int? userId, string connectionString) => Task.FromResult(new List<ReportRowVM>());

        public Task<List<ReportRowVM>> GetMyWorkingReport(DriveFlowWorkingReport f, int? userId, string connectionString) => Task.FromResult(new List<ReportRowVM>());
    }
}
