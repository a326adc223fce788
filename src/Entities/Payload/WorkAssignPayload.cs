namespace PeldaTec.Entities.Payload
{
    /// <summary>The pending-flow submit: the employee whose pending flows are mailed (none: every employee's).</summary>
    public class WorkAssignPayload
    {
        public int? MasterEmployeeId { get; set; }
    }
}
