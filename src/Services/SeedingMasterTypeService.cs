using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingMasterTypeService contract.
    /// </summary>
    public class SeedingMasterTypeService : SeedingListService<SeedingMasterType>, ISeedingMasterTypeService
    {
        public SeedingMasterTypeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
