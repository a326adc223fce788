using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds no behaviour of its own; all of it comes from BaseService for these entity and
    /// view-model types.
    /// </summary>
    public class MasterDesignationService : BaseService<MasterDesignation, ViewMasterDesignationVM, CreateMasterDesignationVM, EditMasterDesignationVM>, IMasterDesignationService
    {
        public MasterDesignationService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
