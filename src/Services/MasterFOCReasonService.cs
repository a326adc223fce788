using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterFOCReasonService : IMasterFOCReasonService
    {
    }
}
