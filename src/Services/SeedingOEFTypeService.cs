using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingOEFTypeService : ISeedingOEFTypeService
    {
    }
}
