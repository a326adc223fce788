using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterPaymentTermsService : IMasterPaymentTermsService
    {
    }
}
