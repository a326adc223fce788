using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingCustomerTypeService : ISeedingCustomerTypeService
    {
    }
}
