using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingCustomerCategoryService : ISeedingCustomerCategoryService
    {
    }
}
