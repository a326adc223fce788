using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterEmployeeService : IBaseService<MasterEmployee>
    {
        Task<string> GetEmailFromEmployeeId(int masterEmployeeId);
        Task<string> GetNameFromEmployeeId(int masterEmployeeId);
        /// <summary>The name of the employee that the user is; null where the user is none.</summary>
        Task<string> GetNameFromUserId(int? userId);
        Task<string> GetEmailFromUserId(int? userId);
        List<ViewMasterEmployeeVM> GetAllData();
        Task<ViewMasterEmployeeVM> GetDataById(int id, int? editedBy = null);
        Task<MasterEmployee> GetById(int id);
        Task<PaginationResult<ViewMasterEmployeeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null);
        Task<List<ViewMasterEmployeeVM>> GetByFilter(ViewEmployeeByFilter filter);
        Task<PaginationResult<ViewMasterEmployeeVM>> GetByFilterPagination(int pageNumber, int pageSize, object filter);
        List<SelectionDataVM> GetAllEmployeesList();
        /// <summary>The employees with access to COPS, other than the user's own.</summary>
        List<SelectionDataVM> GetCOPSEmployeeData(int? userId);
        Task<List<SelectionDataVM>> GetEmployeeByDesignationId(int designationId);
        Task<List<SelectionDataVM>> GetCopsMainEmployees();
        Task<string> GetUserIdByEmail(string email);
        Task<string> GetEmpNameByUserId(string userId);
        /// <summary>Adds the employee, with a new user (password defaultPassword) where it names one.</summary>
        Task Create(CreateMasterEmployeeVM createVM, int? userId, string defaultPassword);
        /// <summary>Saves the employee and its user's name and role; adds the user where it has none yet.</summary>
        Task Modify(EditMasterEmployeeVM editVM, int? userId, string defaultPassword);
        /// <summary>Each module with the access of the employee's user (without an employee, the user's).</summary>
        Task<List<UserPermissionVM>> GetUserPermissions(int? employeeId, bool? isAccessGranted, int? userId);
        Task ModifyUserPermissions(ModifyUserRight modifyUserRight, int? userId);
        Task UpdateDefaultModule(int userId, int moduleId);
        /// <summary>Sets the user's employee out of office (or back), with the employee who stands in.</summary>
        Task<ViewMasterEmployeeVM> UpdateOutOfOffice(int? userId, bool isOutOfOffice, int? outOfOfficeEmployeeId);
    }
}
