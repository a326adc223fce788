using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Reasons come only from the repository. The user's employee picks the department, and no
    /// department filter applies when none is found.
    /// </summary>
    public class MasterFOCReasonService : BaseService<MasterFOCReason, ViewMasterFOCReasonVM, CreateMasterFOCReasonVM, EditMasterFOCReasonVM>, IMasterFOCReasonService
    {
        public MasterFOCReasonService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public List<ViewMasterFOCReasonVM> GetDataByWarrantyCriteria(string warrantyCriteria, int? userId)
        {
            // This is null when the user has no employee record or that employee has no
            // department, and then reasons of every department are returned.
            int? departmentId = _unitOfWork.GetRepository<MasterEmployee>().Find(x => x.UserId == userId)?.MasterDepartmentId;
            return _mapper.Map<List<ViewMasterFOCReasonVM>>(_repository.FindAll(x => x.SeedingWarrantyCriteriaValue == warrantyCriteria
                && (departmentId == null || x.MasterDepartmentId == departmentId) && x.IsActive && !x.IsDelete));
        }
    }
}
