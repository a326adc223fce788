namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A notification of a module's document; UserNotification rows send it to employees.
    /// </summary>
    public class Notification
    {
        public int Id { get; set; }
        public string Module { get; set; }
        public string SubModule { get; set; }
        public string ReferenceNumber { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        /// <summary>Where the front end opens the document.</summary>
        public string Route { get; set; }
        public int ActionModeId { get; set; }
        public int PriorityId { get; set; }
        public bool IsNotificationSentMail { get; set; }
        public string SendMailHangFireJobId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class UserNotification
    {
        public int Id { get; set; }
        public int NotificationId { get; set; }
        public int MasterEmployeeId { get; set; }
    }
}
