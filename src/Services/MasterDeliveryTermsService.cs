using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDeliveryTermsService : IMasterDeliveryTermsService
    {
    }
}
