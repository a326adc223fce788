using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterSEWFOCSupplyService : IMasterSEWFOCSupplyService
    {
    }
}
