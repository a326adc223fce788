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
    }

    public class UserNotification
    {
        public int Id { get; set; }
        public int NotificationId { get; set; }
        public int MasterEmployeeId { get; set; }
    }
}
