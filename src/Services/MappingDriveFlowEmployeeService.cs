using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MappingDriveFlowEmployeeService : BaseService<MappingDriveFlowEmployee, MappingDriveFlowEmployeeVM, CreateMappingDriveFlowEmployeeVM, EditMappingDriveFlowEmployeeVM>, IMappingDriveFlowEmployeeService
    {
        public MappingDriveFlowEmployeeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Branch, sub-department and employee are loaded with each row read through Read.
        /// </summary>
        protected override IQueryable<MappingDriveFlowEmployee> Read() => _repository.Query().Include(x => x.MasterBranch).Include(x => x.MasterSubDepartment).Include(x => x.MasterEmployee);

        /// <summary>
        /// new hides the base member, and .Result blocks until the base task ends.
        /// </summary>
        public new List<MappingDriveFlowEmployeeVM> GetAllData() => base.GetAllData().Result;

        public MappingDriveFlowEmployeeVM GetDataById(int id) => base.GetDataById(id).Result;

        public Task<List<MappingDriveFlowEmployeeVM>> GetDriveFlowEmployees(int? masterBranchId, int? masterSubDepartmentId)
        {
            // A null branch or sub-department id drops that filter; only active, undeleted rows
            // are kept.
            return Task.FromResult(_mapper.Map<List<MappingDriveFlowEmployeeVM>>(Read().Where(x => x.IsActive && !x.IsDelete
                && (masterBranchId == null || x.MasterBranchId == masterBranchId) && (masterSubDepartmentId == null || x.MasterSubDepartmentId == masterSubDepartmentId))
                .OrderBy(x => x.Id).ToList()));
        }

        public async Task Modify(MappingDriveFlowEmployeeVM mappingVM)
        {
            // A fresh entity is mapped from the view model and marked updated; Save writes it.
            _repository.Update(_mapper.Map<MappingDriveFlowEmployee>(mappingVM));
            await Save();
        }
    }
}
