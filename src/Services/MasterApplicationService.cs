using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterApplicationService : IMasterApplicationService
    {
    }
}
