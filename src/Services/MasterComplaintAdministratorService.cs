using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Complaint administrators use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterComplaintAdministratorService : BaseService<MasterComplaintAdministrator, ViewMasterComplaintAdministratorVM, CreateMasterComplaintAdministratorVM, EditMasterComplaintAdministratorVM>, IMasterComplaintAdministratorService
    {
        public MasterComplaintAdministratorService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
