using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class ConfigureTagContentService : IConfigureTagContentService
    {
    }
}
