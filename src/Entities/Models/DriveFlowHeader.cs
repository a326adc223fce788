namespace PeldaTec.Entities.Models
{
    /// <summary>A drive flow. The COPS controller only takes its repository; the drive flow step gives it its fields and its table.</summary>
    public class DriveFlowHeader
    {
        public int Id { get; set; }
    }
}
