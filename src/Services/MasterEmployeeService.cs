using AutoMapper;
using Contract.Common;
using Contracts;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Helpers;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

namespace PeldaTec.Services
{
    /// <summary>
    /// Besides the inherited operations, keeps each employee's sign-in User and per-module
    /// UserRights in step with the employee.
    /// </summary>
    public class MasterEmployeeService : BaseService<MasterEmployee, ViewMasterEmployeeVM, CreateMasterEmployeeVM, EditMasterEmployeeVM>, IMasterEmployeeService
    {
        private readonly IUserService _userService;
        private readonly IRepository<UserRights> _userRightsRepository;

        public MasterEmployeeService(IUnitOfWork unitOfWork, IMapper mapper, IUserService userService) : base(unitOfWork, mapper)
        {
            _userService = userService;
            // Comes from the same unit of work as the employee repository, so rights staged here
            // are written by that unit of work's save.
            _userRightsRepository = unitOfWork.GetRepository<UserRights>();
        }

        public Task<string> GetEmailFromEmployeeId(int masterEmployeeId) => Task.FromResult(_repository.GetById(masterEmployeeId)?.Email);

        public Task<string> GetNameFromEmployeeId(int masterEmployeeId) => Task.FromResult(_repository.GetById(masterEmployeeId)?.Name);

        public Task<string> GetNameFromUserId(int? userId) => Task.FromResult(_repository.Find(x => x.UserId == userId)?.Name);

        public Task<string> GetEmailFromUserId(int? userId) => Task.FromResult(_repository.Find(x => x.UserId == userId)?.Email);

        /// <summary>
        /// Three collection includes would multiply joined rows; AsSplitQuery loads each collection
        /// in its own query.
        /// </summary>
        protected override IQueryable<MasterEmployee> Read() => _repository.Query().Include(x => x.User).Include(x => x.MasterDepartment)
            .Include(x => x.MasterDesignation).Include(x => x.RegionList).ThenInclude(x => x.MasterRegion)
            .Include(x => x.BranchList).ThenInclude(x => x.MasterBranch).Include(x => x.SalesOfficeList).ThenInclude(x => x.MasterSalesOffice)
            .AsSplitQuery();

        /// <summary>
        /// Hides the base method with a synchronous one. A call made through the base type still
        /// reaches the async version.
        /// </summary>
        public new List<ViewMasterEmployeeVM> GetAllData() => base.GetAllData().Result;

        /// <summary>
        /// Page 1 with size int.MaxValue returns every matching employee in one page.
        /// </summary>
        public async Task<List<ViewMasterEmployeeVM>> GetByFilter(ViewEmployeeByFilter filter) => (await GetByFilterPagination(1, int.MaxValue, filter)).Items;

        public List<SelectionDataVM> GetAllEmployeesList() => _repository.Query().Selection();

        public List<SelectionDataVM> GetCOPSEmployeeData(int? userId)
        {
            // Kept as a query, so Contains becomes a subquery. The calling user is left out of the
            // result.
            var copsUsers = _userRightsRepository.Query().Where(x => x.ModulesId == (int)ModuleEnum.COPS && x.IfAccessGranted == 1 && x.IsActive && !x.IsDelete).Select(x => x.UserId);
            return _repository.Query().Where(x => copsUsers.Contains(x.UserId.Value) && x.UserId != userId).Selection();
        }

        public Task<List<SelectionDataVM>> GetEmployeeByDesignationId(int designationId) => Task.FromResult(_repository.Query().Where(x => x.MasterDesignationId == designationId).Selection());

        public Task<List<SelectionDataVM>> GetCopsMainEmployees() => Task.FromResult(_repository.Query().Where(x => x.IsCOPSMainUser).Selection());

        /// <summary>
        /// Deleted employees are skipped. The result is null when there is no match or the employee
        /// has no user.
        /// </summary>
        public Task<string> GetUserIdByEmail(string email) => Task.FromResult(_repository.Find(x => x.Email == email && !x.IsDelete)?.UserId?.ToString());

        /// <summary>
        /// A userId that is not an integer is passed on as null.
        /// </summary>
        public Task<string> GetEmpNameByUserId(string userId) => GetNameFromUserId(int.TryParse(userId, out int id) ? id : null);

        /// <summary>
        /// Stages the employee and its user. Nothing here calls Save.
        /// </summary>
        public async Task Create(CreateMasterEmployeeVM createVM, int? userId, string defaultPassword)
        {
            MasterEmployee employee = New(createVM, userId);
            employee.User = await NewUser(createVM, defaultPassword);
            _repository.Create(employee);
        }

        public async Task Modify(EditMasterEmployeeVM editVM, int? userId, string defaultPassword)
        {
            // ExecuteDeleteAsync deletes the link rows at once, not at Save. The deletions stand
            // even if the later Save fails.
            MasterEmployee employee = _repository.GetById(editVM.Id) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            // The links are written anew from the view model.
            await _unitOfWork.GetRepository<MasterEmployeeRegion>().Query().Where(x => x.MasterEmployeeId == editVM.Id).ExecuteDeleteAsync();
            await _unitOfWork.GetRepository<MasterEmployeeBranch>().Query().Where(x => x.MasterEmployeeId == editVM.Id).ExecuteDeleteAsync();
            await _unitOfWork.GetRepository<MasterEmployeeSalesOffice>().Query().Where(x => x.MasterEmployeeId == editVM.Id).ExecuteDeleteAsync();
            _mapper.Map(editVM, employee);
            // An employee without a user gets one only when a UserName is given. Otherwise NewUser
            // returns null.
            if (employee.UserId == null)
            {
                employee.User = await NewUser(editVM, defaultPassword);
            }
            else if (!string.IsNullOrEmpty(editVM.UserName))
            {
                User user = await _userService.GetById(employee.UserId.Value);
                user.UserName = editVM.UserName;
                // A RoleId of 0 keeps the user's current role.
                user.RoleId = editVM.RoleId == 0 ? user.RoleId : editVM.RoleId;
                await _userService.Edit(user);
            }
            employee.ModifiedBy = userId;
            employee.ModifiedDate = DateTime.Now;
            employee.EditingBy = null;
            _repository.Update(employee);
            await Save();
        }

        /// <summary>
        /// The active user that signs in as the employee, with the default password; none where the
        /// employee names no user.
        /// </summary>
        private async Task<User> NewUser(CreateMasterEmployeeVM employeeVM, string defaultPassword)
        {
            if (string.IsNullOrEmpty(employeeVM.UserName))
            {
                return null;
            }
            var user = new User { UserName = employeeVM.UserName, Password = defaultPassword, RoleId = employeeVM.RoleId, IsActive = true };
            await _userService.Add(user);
            return user;
        }

        public Task<List<UserPermissionVM>> GetUserPermissions(int? employeeId, bool? isAccessGranted, int? userId)
        {
            // Without employeeId, the calling user's rights are read. An unknown employee gives a
            // null user.
            int? user = employeeId == null ? userId : _repository.GetById(employeeId.Value)?.UserId;
            var rights = _userRightsRepository.Query().Where(x => x.UserId == user && x.IsActive && !x.IsDelete);
            // Every module is listed, ordered by Id. A module with no active right gets the
            // default IfAccessGranted.
            var permissions = _unitOfWork.GetRepository<Modules>().Query().OrderBy(x => x.Id).Select(x => new UserPermissionVM
            {
                ModulesId = x.Id,
                ModuleName = x.Name,
                IfAccessGranted = rights.Where(right => right.ModulesId == x.Id).Select(right => right.IfAccessGranted).FirstOrDefault()
            }).ToList();
            // Null keeps all modules. True keeps only value 1. False keeps the rest, including
            // modules with no right row.
            return Task.FromResult(permissions.Where(x => isAccessGranted == null || (x.IfAccessGranted == 1) == isAccessGranted).ToList());
        }

        public Task ModifyUserPermissions(ModifyUserRight modifyUserRight, int? userId)
        {
            // Not found also when the employee exists but has no user.
            int user = _repository.GetById(modifyUserRight.EmployeeId)?.UserId ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            foreach (UserPermissionVM permission in modifyUserRight.UserPermissions)
            {
                // Deleted rows are not matched, so a new row is made beside them. A matched row is
                // made active again.
                UserRights right = _userRightsRepository.Find(x => x.UserId == user && x.ModulesId == permission.ModulesId && !x.IsDelete)
                    ?? new UserRights { UserId = user, ModulesId = permission.ModulesId, CreatedBy = userId, CreatedDate = DateTime.Now };
                right.IfAccessGranted = permission.IfAccessGranted;
                right.IsActive = true;
                right.ModifiedBy = userId;
                right.ModifiedDate = DateTime.Now;
                // Id 0 marks a row not yet stored.
                if (right.Id == 0)
                {
                    _userRightsRepository.Create(right);
                }
                else
                {
                    _userRightsRepository.Update(right);
                }
            }
            // Changes are only staged. The caller must save for them to persist.
            return Task.CompletedTask;
        }

        public async Task UpdateDefaultModule(int userId, int moduleId)
        {
            User user = await _userService.GetById(userId) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            user.DefaultModuleId = moduleId;
            await _userService.Edit(user);
            await _userService.Save();
        }

        public async Task<ViewMasterEmployeeVM> UpdateOutOfOffice(int? userId, bool isOutOfOffice, int? outOfOfficeEmployeeId)
        {
            // Looks up the employee by the caller's user id, not by employee id.
            MasterEmployee employee = _repository.Find(x => x.UserId == userId) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            await Change(employee.Id, x =>
            {
                x.IsCOPSOutOfOffice = isOutOfOffice;
                x.OutOfOfficeUserId = outOfOfficeEmployeeId;
            });
            return await GetDataById(employee.Id);
        }
    }
}
