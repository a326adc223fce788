using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Material types are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterMaterialTypeService : BaseService<MasterMaterialType, ViewMasterMaterialTypeVM, CreateMasterMaterialTypeVM, EditMasterMaterialTypeVM>, IMasterMaterialTypeService
    {
        public MasterMaterialTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
