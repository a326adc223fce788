namespace PeldaTec.Entities.Models
{
    /// <summary>One run of the e-mail processor (the service that makes COPS orders of mails); the last one's time is where the next run starts.</summary>
    public class EmailProcesserAudits
    {
        public int Id { get; set; }
        public DateTime SchedulerTime { get; set; }
        public string Status { get; set; }
    }
}
