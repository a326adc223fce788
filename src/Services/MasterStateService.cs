using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterStateService : IMasterStateService
    {
    }
}
