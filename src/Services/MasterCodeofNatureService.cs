using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCodeofNatureService : IMasterCodeofNatureService
    {
    }
}
