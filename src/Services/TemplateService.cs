using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class TemplateService : ITemplateService
    {
    }
}
