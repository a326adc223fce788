using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterAmendmentTypeDetailService : IMasterAmendmentTypeDetailService
    {
    }
}
