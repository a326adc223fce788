using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingMasterTypeService : ISeedingMasterTypeService
    {
    }
}
