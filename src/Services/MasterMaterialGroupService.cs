using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Material groups are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterMaterialGroupService : BaseService<MasterMaterialGroup, ViewMasterMaterialGroupVM, CreateMasterMaterialGroupVM, EditMasterMaterialGroupVM>, IMasterMaterialGroupService
    {
        public MasterMaterialGroupService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
