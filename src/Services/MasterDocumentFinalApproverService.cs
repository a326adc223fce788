using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDocumentFinalApproverService : IMasterDocumentFinalApproverService
    {
    }
}
