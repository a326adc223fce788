using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterContainerNumberService : IMasterContainerNumberService
    {
    }
}
