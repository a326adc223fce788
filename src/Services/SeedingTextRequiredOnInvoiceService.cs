using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds nothing to SeedingListService beyond the ISeedingTextRequiredOnInvoiceService contract.
    /// </summary>
    public class SeedingTextRequiredOnInvoiceService : SeedingListService<SeedingTextRequiredOnInvoice>, ISeedingTextRequiredOnInvoiceService
    {
        public SeedingTextRequiredOnInvoiceService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
