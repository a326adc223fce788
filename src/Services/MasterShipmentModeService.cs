using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterShipmentModeService : IMasterShipmentModeService
    {
    }
}
