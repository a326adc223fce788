using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class ModuleService : IModuleService
    {
    }
}
