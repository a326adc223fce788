using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterSubDepartmentService : BaseService<MasterSubDepartment, ViewMasterSubDepartment, CreateMasterSubDepartment, EditMasterSubDepartment>, IMasterSubDepartmentService
    {
        public MasterSubDepartmentService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Whatever the base reads through Read brings each sub-department's department with it.
        /// </summary>
        protected override IQueryable<MasterSubDepartment> Read() => _repository.Query().Include(x => x.MasterDepartment);

        /// <summary>
        /// The active sub-departments of the departments, for a drop-down list.
        /// </summary>
        public List<SelectionDataVM> GetDataByDepartmentIds(int[] departmentIds)
        {
            // This queries the repository directly, not Read, so departments are not loaded. An
            // empty array matches nothing, giving an empty list.
            return _repository.Query().Where(x => departmentIds.Contains(x.MasterDepartmentId)).Selection();
        }
    }
}
