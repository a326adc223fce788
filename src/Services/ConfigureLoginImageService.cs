using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    /// <summary>
    /// Declares no members of its own beyond implementing IConfigureLoginImageService.
    /// </summary>
    public class ConfigureLoginImageService : IConfigureLoginImageService
    {
    }
}
