using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingLinkCategoryService contract.
    /// </summary>
    public class SeedingLinkCategoryService : SeedingListService<SeedingLinkCategory>, ISeedingLinkCategoryService
    {
        public SeedingLinkCategoryService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
