using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class ConfigureEmailTemplateService : IConfigureEmailTemplateService
    {
    }
}
