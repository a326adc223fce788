using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds no behaviour of its own; all of it is inherited from BaseService for these entity and
    /// view-model types.
    /// </summary>
    public class MasterDocumentFinalApproverService : BaseService<MasterDocumentFinalApprover, ViewMasterDocumentFinalApproverVM, CreateMasterDocumentFinalApproverVM, EditMasterDocumentFinalApproverVM>, IMasterDocumentFinalApproverService
    {
        public MasterDocumentFinalApproverService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
