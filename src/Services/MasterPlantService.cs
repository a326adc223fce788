using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterPlantService : IMasterPlantService
    {
    }
}
