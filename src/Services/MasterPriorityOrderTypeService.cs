using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Priority order types are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterPriorityOrderTypeService : BaseService<MasterPriorityOrderType, ViewMasterPriorityOrderTypeVM, CreateMasterPriorityOrderTypeVM, EditMasterPriorityOrderTypeVM>, IMasterPriorityOrderTypeService
    {
        public MasterPriorityOrderTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
