using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingCustomerTypeService contract.
    /// </summary>
    public class SeedingCustomerTypeService : SeedingListService<SeedingCustomerType>, ISeedingCustomerTypeService
    {
        public SeedingCustomerTypeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
