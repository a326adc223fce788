using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterRejectionService : IMasterRejectionService
    {
    }
}
