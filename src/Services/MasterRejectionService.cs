using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Rejections are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterRejectionService : BaseService<MasterRejection, ViewMasterRejectionVM, CreateMasterRejectionVM, EditMasterRejectionVM>, IMasterRejectionService
    {
        public MasterRejectionService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
