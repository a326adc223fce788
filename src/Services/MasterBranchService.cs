using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterBranchService : IMasterBranchService
    {
    }
}
