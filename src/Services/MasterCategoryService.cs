using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCategoryService : IMasterCategoryService
    {
    }
}
