using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingLinkTypeService : ISeedingLinkTypeService
    {
    }
}
