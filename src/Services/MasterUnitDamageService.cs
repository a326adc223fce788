using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Unit damages are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterUnitDamageService : BaseService<MasterUnitDamage, ViewMasterUnitDamageVM, CreateMasterUnitDamageVM, EditMasterUnitDamageVM>, IMasterUnitDamageService
    {
        public MasterUnitDamageService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
