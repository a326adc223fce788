using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingLinkTypeService contract.
    /// </summary>
    public class SeedingLinkTypeService : SeedingListService<SeedingLinkType>, ISeedingLinkTypeService
    {
        public SeedingLinkTypeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
