using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// The edit model also serves as the create model here.
    /// </summary>
    public interface ISeedingCustomerCategoryService : IBaseService<SeedingCustomerCategory, SeedingCustomerCategoryVM, EditSeedingCustomerCategoryVM, EditSeedingCustomerCategoryVM>
    {
    }
}
