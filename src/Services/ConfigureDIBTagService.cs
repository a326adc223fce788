using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    /// <summary>
    /// Declares no members of its own beyond implementing IConfigureDIBTagService.
    /// </summary>
    public class ConfigureDIBTagService : IConfigureDIBTagService
    {
    }
}
