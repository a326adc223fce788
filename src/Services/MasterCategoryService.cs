using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Categories use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterCategoryService : BaseService<MasterCategory, ViewMasterCategoryVM, CreateMasterCategoryVM, EditMasterCategoryVM>, IMasterCategoryService
    {
        public MasterCategoryService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
