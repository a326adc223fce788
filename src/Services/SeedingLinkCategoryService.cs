using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingLinkCategoryService : ISeedingLinkCategoryService
    {
    }
}
