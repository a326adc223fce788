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
    public class MasterDepartmentService : BaseService<MasterDepartment, ViewMasterDepartmentVM, CreateMasterDepartmentVM, EditMasterDepartmentVM>, IMasterDepartmentService
    {
        public MasterDepartmentService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
