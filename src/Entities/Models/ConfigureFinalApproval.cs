namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A final approval of a module, of one approval type, that approval limits belong to.
    /// </summary>
    public class ConfigureFinalApproval
    {
        public int Id { get; set; }
        public int ModulesId { get; set; }
        public string ApprovalType { get; set; }
    }
}
