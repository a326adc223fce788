namespace PeldaTec.Entities.ViewModel
{
    /// <summary>The filter of the drive-flow report: its dates, employee (creator or waiting), branch and status.</summary>
    public class DriveFlowReport : ReportFilterVM
    {
        public int? MasterBranchId { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
    }

    /// <summary>The filter of the signed-in employee's drive flows (the employee is the signed-in one, not EmployeeId).</summary>
    public class DriveFlowWorkingReport : ReportFilterVM
    {
        public string SeedingApprovalStatusValue { get; set; }
    }

    /// <summary>A drive flow of a report (DocumentNo the flow's number).</summary>
    public class DriveFlowReportRowVM : ReportRowVM
    {
        public string Subject { get; set; }
        public string OrderNumber { get; set; }
        public string Branch { get; set; }
        public string SubDepartment { get; set; }
        public string FlowCreatorName { get; set; }
    }
}
