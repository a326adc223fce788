namespace PeldaTec.Entities.ViewModel
{
    /// <summary>A document that waits for an employee's approval, and for how many days it has waited.</summary>
    public class PendingApprovalNotificationVM
    {
        public string DocumentNo { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string WaitingEmployee { get; set; }
        public string WaitingEmployeeEmail { get; set; }
        public int WaitingFromDays { get; set; }
    }
}
