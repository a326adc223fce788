using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingDataService : ISeedingDataService
    {
    }
}
