using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMappingDriveFlowEmployeeService : IBaseService<MappingDriveFlowEmployee>
    {
        List<MappingDriveFlowEmployeeVM> GetAllData();
        MappingDriveFlowEmployeeVM GetDataById(int id);
        /// <summary>The active mappings of the branch and sub-department, where given.</summary>
        Task<List<MappingDriveFlowEmployeeVM>> GetDriveFlowEmployees(int? masterBranchId, int? masterSubDepartmentId);
        Task Create(CreateMappingDriveFlowEmployeeVM createVM, int? userId);
        /// <summary>Saves the mapping as given, with its creation and modification.</summary>
        Task Modify(MappingDriveFlowEmployeeVM mappingVM);
    }
}
