using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterUnitDamageService : IMasterUnitDamageService
    {
    }
}
