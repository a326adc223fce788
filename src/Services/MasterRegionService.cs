using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterRegionService : IMasterRegionService
    {
    }
}
