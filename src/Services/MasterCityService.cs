using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCityService : IMasterCityService
    {
    }
}
