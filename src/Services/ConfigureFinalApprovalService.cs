using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    /// <summary>
    /// Declares no members of its own beyond implementing IConfigureFinalApprovalService.
    /// </summary>
    public class ConfigureFinalApprovalService : IConfigureFinalApprovalService
    {
    }
}
