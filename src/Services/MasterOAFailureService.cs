using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// OA failures are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterOAFailureService : BaseService<MasterOAFailure, ViewMasterOAFailureVM, CreateMasterOAFailureVM, EditMasterOAFailureVM>, IMasterOAFailureService
    {
        public MasterOAFailureService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
