using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingPaymentTermTypeService contract.
    /// </summary>
    public class SeedingPaymentTermTypeService : SeedingListService<SeedingPaymentTermType>, ISeedingPaymentTermTypeService
    {
        public SeedingPaymentTermTypeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
