using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Plants are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterPlantService : BaseService<MasterPlant, ViewMasterPlantVM, CreateMasterPlantVM, EditMasterPlantVM>, IMasterPlantService
    {
        public MasterPlantService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
