using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterPaymentTermBindingService : IMasterPaymentTermBindingService
    {
    }
}
