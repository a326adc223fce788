using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingQuotationTypeService contract.
    /// </summary>
    public class SeedingQuotationTypeService : SeedingListService<SeedingQuotationType>, ISeedingQuotationTypeService
    {
        public SeedingQuotationTypeService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
