using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Priorities are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterPriorityService : BaseService<MasterPriority, ViewMasterPriorityVM, CreateMasterPriorityVM, EditMasterPriorityVM>, IMasterPriorityService
    {
        public MasterPriorityService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
