using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCustomerService : IMasterCustomerService
    {
    }
}
