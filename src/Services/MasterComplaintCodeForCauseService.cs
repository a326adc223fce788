using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterComplaintCodeForCauseService : IMasterComplaintCodeForCauseService
    {
    }
}
