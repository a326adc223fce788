using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingOEFTypeService contract.
    /// </summary>
    public class SeedingOEFTypeService : SeedingListService<SeedingOEFType>, ISeedingOEFTypeService
    {
        public SeedingOEFTypeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
