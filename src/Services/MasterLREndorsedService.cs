using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// LR endorsements are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterLREndorsedService : BaseService<MasterLREndorsed, ViewMasterLREndorsedVM, CreateMasterLREndorsedVM, EditMasterLREndorsedVM>, IMasterLREndorsedService
    {
        public MasterLREndorsedService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
