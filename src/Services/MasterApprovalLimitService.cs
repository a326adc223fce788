using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterApprovalLimitService : IMasterApprovalLimitService
    {
    }
}
