using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCustomerCategoryService : IMasterCustomerCategoryService
    {
    }
}
