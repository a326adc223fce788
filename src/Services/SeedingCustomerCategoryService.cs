using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Uses the edit view model for both create and edit. All behaviour comes from BaseService.
    /// </summary>
    public class SeedingCustomerCategoryService : BaseService<SeedingCustomerCategory, SeedingCustomerCategoryVM, EditSeedingCustomerCategoryVM, EditSeedingCustomerCategoryVM>, ISeedingCustomerCategoryService
    {
        public SeedingCustomerCategoryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
