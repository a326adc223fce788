namespace PeldaTec.Entities.ViewModel
{
    /// <summary>The filter of the drive-flow report (the rows: ReportRowVM, DocumentNo the flow's number).</summary>
    public class DriveFlowReport : CustomerReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
    }

    /// <summary>The filter of the signed-in employee's drive flows (the employee is the signed-in one, not EmployeeId).</summary>
    public class DriveFlowWorkingReport : ReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
    }
}
