using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterStatusService : IMasterStatusService
    {
    }
}
