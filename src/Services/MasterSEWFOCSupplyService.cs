using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// SEW FOC supplies are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterSEWFOCSupplyService : BaseService<MasterSEWFOCSupply, ViewMasterSEWFOCSupplyVM, CreateMasterSEWFOCSupplyVM, EditMasterSEWFOCSupplyVM>, IMasterSEWFOCSupplyService
    {
        public MasterSEWFOCSupplyService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
