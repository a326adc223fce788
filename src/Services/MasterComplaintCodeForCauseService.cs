using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Complaint codes for cause use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterComplaintCodeForCauseService : BaseService<MasterComplaintCodeForCause, ViewMasterComplaintCodeForCauseVM, CreateMasterComplaintCodeForCauseVM, EditMasterComplaintCodeForCauseVM>, IMasterComplaintCodeForCauseService
    {
        public MasterComplaintCodeForCauseService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
