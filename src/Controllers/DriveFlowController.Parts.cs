namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// The members of the drive flow controller that its pieces call and none of them holds.
    /// </summary>
    public partial class DriveFlowController
    {
        /// <summary>Mails the pending flows of the employee (0: of every employee), as SendPendingApprovalNotification does.</summary>
        private void DriveFlowServicePendingFlowEmail(int employeeId)
        {
            SendPendingApprovalNotification(employeeId == 0 ? null : employeeId).GetAwaiter().GetResult();
        }
    }
}
