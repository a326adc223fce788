using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Customer categories use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterCustomerCategoryService : BaseService<MasterCustomerCategory, ViewMasterCustomerCategoryVM, CreateMasterCustomerCategoryVM, EditMasterCustomerCategoryVM>, IMasterCustomerCategoryService
    {
        public MasterCustomerCategoryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
