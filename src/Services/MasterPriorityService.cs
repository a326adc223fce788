using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterPriorityService : IMasterPriorityService
    {
    }
}
