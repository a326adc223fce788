using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingDataService contract.
    /// </summary>
    public class SeedingDataService : SeedingListService<SeedingData>, ISeedingDataService
    {
        public SeedingDataService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
