using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Complaint types use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterComplaintTypeService : BaseService<MasterComplaintType, ViewMasterComplaintTypeVM, CreateMasterComplaintTypeVM, EditMasterComplaintTypeVM>, IMasterComplaintTypeService
    {
        public MasterComplaintTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
