/*
 * Exposes HTTP endpoints for employee master records: listing, lookups, filtered and paged
 * queries, create, edit, status toggle, delete, user permissions, out-of-office switching and
 * spreadsheet bulk import. Every action carries the TokenVerify service filter, and many read the
 * caller's id through the base controller's GetUserIdFromAccessToken. Each action hands its work
 * to IMasterEmployeeService, IUserService or INotificationService and wraps the result in a
 * ResponseHelper with Status, Message and Data. Editing depends on a claim: GetById with
 * editable=true passes the caller's id to the service, Edit modifies only when the record's
 * EditingBy matches that id or the request forces it, and CancelEditing passes the id back for the
 * record. BulkAddEmployee turns each spreadsheet row into a create or an overwrite, resolving
 * names to ids and optionally creating missing departments, regions, branches and sales offices
 * along the way.
 */
using AutoMapper;
using Contract.Common;
using Contracts;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Contracts.Common;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.Data;
using System.Linq;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// The [controller] token resolves to the class name without the Controller suffix, so every
    /// route below sits under api/MasterEmployee.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterEmployeeController : BaseController<IMasterEmployeeService>
    {
        /// <summary>
        /// Services the actions delegate to; each is assigned once in the constructor and read by
        /// the actions below.
        /// </summary>
        private IMasterEmployeeService _masterEmployeeService;
        private IUserService _userService;
        private IMapper _mapper;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        private readonly ConnectionStrings _connectionStrings;
        private INotificationService _notificationService;
        /// <summary>
        /// Lookup-table repositories used only by BulkAddEmployee, which finds rows by name or code
        /// and, when a row allows it, adds and saves missing departments, regions, branches and
        /// sales offices.
        /// </summary>
        private readonly IRepository<MasterRegion> _masterRegion;
        private readonly IRepository<MasterDepartment> _masterDepartment;
        private readonly IRepository<MasterSalesOffice> _masterSalesOffice;
        private readonly IRepository<MasterBranch> _masterBranch;
        private readonly IRepository<MasterDesignation> _masterDesignation;

        /// <summary>
        /// Repositories come from the injected unit of work once per controller instance, and the
        /// options objects are unwrapped here so actions read AppSettings.DefaultPassword and
        /// ConnectionStrings.PostgreSQL as plain values.
        /// </summary>
        public MasterEmployeeController(IUnitOfWork unitOfWork, IMapper mapper, IMasterEmployeeService masterEmployeeService, ITokenService tokenService, IUserService userService, IOptions<AppSettings> appSettings, INotificationService notificationService, IOptions<ConnectionStrings> connectionStrings)
        {
            _masterEmployeeService = masterEmployeeService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _connectionStrings = connectionStrings.Value;
            _userService = userService;
            _notificationService = notificationService;
            _masterBranch = unitOfWork.GetRepository<MasterBranch>();
            _masterRegion = unitOfWork.GetRepository<MasterRegion>();
            _masterDepartment = unitOfWork.GetRepository<MasterDepartment>();
            _masterSalesOffice = unitOfWork.GetRepository<MasterSalesOffice>();
            _masterDesignation = unitOfWork.GetRepository<MasterDesignation>();
            _mapper = mapper;
        }

        /// <summary>
        /// GetAllData is synchronous; Task.FromResult only wraps its list. The reply is 200 whether
        /// the list has items or is empty.
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterEmployeeVM> data = await Task.FromResult(_masterEmployeeService.GetAllData());

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// A null result gives 204 with no body; otherwise the record goes back inside a 200
        /// envelope.
        /// </summary>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only an explicit true takes this branch; a missing flag (null) and false both fall
            // through to the read that passes no user id.
            if (editable is not null && editable == true)
            {
                // Only in this branch does the caller's id reach the service. Edit later accepts a
                // change when the fetched record's EditingBy equals this same token id, so a
                // client that means to edit should load the record through this path first.
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterEmployeeService.GetDataById(id, userId);
            }
            else
            {
                // Plain read: null for the user id, so no caller is tied to the request.
                responseHelper.Data = await _masterEmployeeService.GetDataById(id, null);
            }

            if (responseHelper.Data is null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        /// <summary>
        /// Needs a user id in the token: .Value on a null int? throws InvalidOperationException
        /// before the service is called. The reply echoes the id back as Data.
        /// </summary>
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterEmployeeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns SelectionDataVM items from the synchronous GetAllEmployeesList, wrapped in
        /// Task.FromResult; always 200.
        /// </summary>
        [HttpGet]
        [Route("GetAllEmployees")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllEmployees()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<SelectionDataVM> employees = await Task.FromResult(_masterEmployeeService.GetAllEmployeesList());
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = employees;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The caller's id is passed as a nullable int, so a token without an id reaches the
        /// service as null, unlike CancelEditing, which requires one.
        /// </summary>
        [HttpGet]
        [Route("GetCOPSEmployees")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetCOPSEmployees()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<SelectionDataVM> employees = await Task.FromResult(_masterEmployeeService.GetCOPSEmployeeData(GetUserIdFromAccessToken()));
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = employees;
            return Ok(responseHelper);
        }

        /// <summary>
        /// designationId comes from the query string; the service result goes back unchanged under
        /// a 200.
        /// </summary>
        [HttpGet]
        [Route("GetEmployeeByDesignationId")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetEmployeeByDesignationId([FromQuery] int designationId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var employees = await _masterEmployeeService.GetEmployeeByDesignationId(designationId);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = employees;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Takes no input from the request and returns the service list under a 200.
        /// </summary>
        [HttpGet]
        [Route("GetCopsMainEmployees")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetCopsMainEmployees()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var employees = await _masterEmployeeService.GetCopsMainEmployees();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = employees;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The email is a route segment; whatever string the service returns, null included, is
        /// sent with status 200.
        /// </summary>
        [HttpGet("GetUserIdByEmail/{email}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetUserIdByEmail(string email)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            string data = await _masterEmployeeService.GetUserIdByEmail(email);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Mirrors GetUserIdByEmail with the lookup reversed: the route's userId is passed as a
        /// string and the service's name string is returned.
        /// </summary>
        [HttpGet("GetEmpNameByUserId/{userId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetEmpNameByUserId(string userId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            string data = await _masterEmployeeService.GetEmpNameByUserId(userId);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// PageNumber and PageSize are bound from the query string and go straight to the service
        /// with null as the third argument. A null result gives 204; any non-null page, even an
        /// empty one, gives 200.
        /// </summary>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // This empty instance is overwritten by the service result on the next line.
            PaginationResult<ViewMasterEmployeeVM> data = new PaginationResult<ViewMasterEmployeeVM>();
            data = await _masterEmployeeService.GetAllDataByPagination(PageNumber, PageSize, null);
            if (data is not null)
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = data;
                return Ok(responseHelper);
            }
            else
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
        }

        /// <summary>
        /// The filter object is bound from the POST body; the resulting list goes back under a 200
        /// whatever its length.
        /// </summary>
        [HttpPost("GetByFilter")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilter(ViewEmployeeByFilter viewEmployeeByFilter)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterEmployeeVM> data = new List<ViewMasterEmployeeVM>();
            data = await _masterEmployeeService.GetByFilter(viewEmployeeByFilter);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Paging values come from the query string while the filter comes from the body. Unlike
        /// GetAllByPagination, a null result still yields 200.
        /// </summary>
        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber, int PageSize, ViewEmployeeByFilter viewEmployeeByFilter)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterEmployeeVM> data = new PaginationResult<ViewMasterEmployeeVM>();
            data = await _masterEmployeeService.GetByFilterPagination(PageNumber, PageSize, viewEmployeeByFilter);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Checks run in a fixed order and the first hit returns 409: login name taken by any user,
        /// then an active, undeleted employee with the same name in the same department, then a
        /// priority held by another main user. Only after all pass is the record created and saved.
        /// </summary>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterEmployeeVM createMasterEmployeeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // Compares against every user record by exact UserName, so the login name must be
                // unique system-wide, not just within employees.
                if (await _userService.Exists(x => x.UserName == createMasterEmployeeVM.UserName))
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "UserName already exist";
                    responseHelper.Data = createMasterEmployeeVM;
                    return Conflict(responseHelper);
                }

                // Duplicates are judged on name plus department, counting only active, undeleted
                // rows; the same name in another department, or in an inactive row, passes.
                if (await _masterEmployeeService.Exists(x => x.Name == createMasterEmployeeVM.Name && x.MasterDepartmentId == createMasterEmployeeVM.MasterDepartmentId && !x.IsDelete && x.IsActive == true))
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterEmployeeVM;
                    return Conflict(responseHelper);
                }

                // The priority check applies only when the request marks a main user and gives a
                // PriorityOtherBranch; any undeleted employee holding that value blocks the
                // create.
                if (createMasterEmployeeVM.IsCOPSMainUser && createMasterEmployeeVM.PriorityOtherBranch is not null)
                {
                    if (await _masterEmployeeService.Exists(x => x.PriorityOtherBranch == createMasterEmployeeVM.PriorityOtherBranch && !x.IsDelete))
                    {
                        responseHelper.Status = StatusCodes.Status409Conflict;
                        responseHelper.Message = "Priority already exists for other user";
                        responseHelper.Data = createMasterEmployeeVM;
                        return Conflict(responseHelper);
                    }
                }

                // Create gets the creator's id from the token and the configured default password;
                // Save follows so the new rows are persisted before the success reply.
                await _masterEmployeeService.Create(createMasterEmployeeVM, GetUserIdFromAccessToken(), _appSettings.DefaultPassword);
                await _masterEmployeeService.Save();

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterEmployeeVM;
                return Ok(responseHelper);
            }
            else
            {
                // The body carries status 424 while the HTTP response itself is 400 from
                // BadRequest; clients reading either will see different codes.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
        }

        /// <summary>
        /// Validates uniqueness while leaving out the record being edited, then applies the change
        /// only when the caller holds the editing claim or forces the edit. A refused edit still
        /// returns 200 with an explanatory message.
        /// </summary>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterEmployeeVM editemployeeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Name and email together must be unique among undeleted employees other than this Id;
            // a matching name with a different email passes.
            if (await _masterEmployeeService.Exists(x => x.Name == editemployeeVM.Name && x.Email == editemployeeVM.Email && x.Id != editemployeeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editemployeeVM;
                return Conflict(responseHelper);
            }

            // Same priority rule as Add, except the employee being edited is excluded, so keeping
            // its own priority is not a conflict.
            if (editemployeeVM.IsCOPSMainUser && editemployeeVM.PriorityOtherBranch is not null)
            {
                if (await _masterEmployeeService.Exists(x => x.PriorityOtherBranch == editemployeeVM.PriorityOtherBranch && x.Id != editemployeeVM.Id && !x.IsDelete))
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Priority already exists for other user";
                    responseHelper.Data = editemployeeVM;
                    return Conflict(responseHelper);
                }
            }

            // Fetched with a null user id, so this read does not tie the record to the caller; its
            // UserId and EditingBy feed the next two checks.
            var data = await _masterEmployeeService.GetDataById(editemployeeVM.Id, null);

            // Excluding the record's own linked user lets an edit keep the current login name
            // while still rejecting one owned by a different user.
            if (await _userService.Exists(x => x.UserName == editemployeeVM.UserName && x.Id != data.UserId))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "UserName already exist";
                responseHelper.Data = editemployeeVM;
                return Conflict(responseHelper);
            }

            // Check Editable 
            if ((data is not null && data.EditingBy == GetUserIdFromAccessToken()) || editemployeeVM.IsForceEdit == true)
            {
                // Reached when EditingBy equals the token's user id or IsForceEdit is true.
                // Example: record claimed by user 7, caller 7 proceeds; caller 9 proceeds only
                // with IsForceEdit set.
                await _masterEmployeeService.Modify(editemployeeVM, GetUserIdFromAccessToken(), _appSettings.DefaultPassword);
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editemployeeVM;
                return Ok(responseHelper);
            }
            else
            {
                // The refusal is still HTTP 200, so clients must read Message to tell it from
                // success.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editemployeeVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values are route segments separated by a comma, e.g. PUT
        /// api/MasterEmployee/12,false; the reply carries no Data.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterEmployeeService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        /// <summary>
        /// The service's nullable bool decides the outcome: null gives 204, false gives 400 because
        /// the record is active, true deletes the linked user account as well and returns 200.
        /// </summary>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Read before Delete so the linked UserId is still available for removing the user
            // account after the employee is deleted.
            var employee = await _masterEmployeeService.GetById(id);
            var result = await _masterEmployeeService.Delete(id);
            if (result is not null)
            {
                // A false result stops here, before the linked user is touched.
                if (result == false)
                {
                    responseHelper.Status = StatusCodes.Status400BadRequest;
                    responseHelper.Message = "Active record cannot be deleted";
                    return BadRequest(responseHelper);
                }

                // Employees without a linked user skip the account delete; the user service's
                // result is not checked.
                if (employee.UserId.HasValue)
                {
                    var result1 = await _userService.Delete(employee.UserId.Value);
                }

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }

            responseHelper.Status = StatusCodes.Status204NoContent;
            responseHelper.Message = "No Content";
            return NoContent();
        }

        /// <summary>
        /// Both query values are optional and are passed through as nulls when absent, together
        /// with the caller's id from the token.
        /// </summary>
        [HttpGet("GetUserPermissions")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetUserPermissions(int? employeeId, bool? isAccessGranted)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            int? userId = GetUserIdFromAccessToken();
            var data = await _masterEmployeeService.GetUserPermissions(employeeId, isAccessGranted, userId);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The caller's id goes to the service with the rights payload, and Save runs afterwards so
        /// the change is persisted before 200 is returned.
        /// </summary>
        [HttpPut("ModifyUserPermissions")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ModifyUserPermissions(ModifyUserRight modifyUserRight)
        {
            // Update user rights
            ResponseHelper responseHelper = new ResponseHelper();
            var userId = GetUserIdFromAccessToken();
            await _masterEmployeeService.ModifyUserPermissions(modifyUserRight, userId);
            await _masterEmployeeService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        /// <summary>
        /// The user id comes from the route, not from the token, so one caller can set another
        /// user's default module; the reply echoes that id.
        /// </summary>
        [HttpPut("UpdateDefaultModule/{userid}/{moduleId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> UpdateDefaultModule(int userid, int moduleId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterEmployeeService.UpdateDefaultModule(userid, moduleId);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully edited";
            responseHelper.Data = userid;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Before switching the caller's out-of-office state, unfinished work is counted per
        /// module; any module with pending items blocks the change with 400 unless IsForceedit is
        /// set.
        /// </summary>
        [HttpPut("UpdateOutOfOffice")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> UpdateOutOfOffice(EmployeeOutOfOfficeVM employeeOfficeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var userId = GetUserIdFromAccessToken();

            // Builds a comma-separated list of module names from enum ToString. Example: CopsCount
            // 2 and FocApprovalCount 1 give "COPS,FOC", and the reply says "Kindly clear your WIP
            // of COPS,FOC".
            string? ModuleListOfWIP = string.Empty;

            // With IsForceedit the counts are never fetched, the list stays empty and the update
            // goes ahead.
            if (!employeeOfficeVM.IsForceedit)
            {
                //Check WIP
                var notificationData = await _notificationService.GetNotifyCount(userId, _connectionStrings.PostgreSQL);
                // Each check adds a name without a comma when the list is empty and with one
                // otherwise, so the order here fixes the order in the message.
                if (notificationData.CopsCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.COPS.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.COPS.ToString();
                }
                // Either quotation count adds "Quotation" only once, even when both are above
                // zero.
                if (notificationData.PPQuotationCount > 0 || notificationData.SDQuotationCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.Quotation.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.Quotation.ToString();
                }
                if (notificationData.DisassemblyApprovalCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.Disassembly.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.Disassembly.ToString();
                }
                if (notificationData.FocApprovalCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.FOC.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.FOC.ToString();
                }
                if (notificationData.DriveflowCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.Flow.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.Flow.ToString();
                }
                if (notificationData.ComplaintCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.Complaint.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.Complaint.ToString();
                }
                // Both customer approval counts map to one "Customer" entry.
                if (notificationData.CustomerMasterTypeApprovalCount > 0 || notificationData.CustomerPaymentTypeApprovalCount > 0)
                {
                    ModuleListOfWIP = string.IsNullOrEmpty(ModuleListOfWIP) ? EnumList.ModuleEnum.Customer.ToString() : ModuleListOfWIP + "," + EnumList.ModuleEnum.Customer.ToString();
                }
            }          

            // An empty list means no pending work was found or the check was skipped.
            if (!string.IsNullOrEmpty(ModuleListOfWIP))
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Kindly clear your WIP of " + ModuleListOfWIP;
                responseHelper.Data = userId;
                return BadRequest(responseHelper);
            }

            var data = await _masterEmployeeService.UpdateOutOfOffice(userId, employeeOfficeVM.IsOutOfOffice, employeeOfficeVM.OutOfOfficeEmployeeId);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully edited";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Reads the uploaded spreadsheet into row objects and processes each one on its own: name
        /// lookups become ids, each row is created or overwrites an existing employee, and the row
        /// lands in SuccessList or FailedList with a message and number. One row's failure does not
        /// stop later rows, but a fully blank row ends the import.
        /// </summary>
        [HttpPost("BulkAddEmployee")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> BulkAddEmployee(IFormFile file)
        {
            var responseHelper = new ResponseHelper();
            var responseVm = new BulkMasterEmployeeResponseVM();
            // Both lists start empty so the reply always contains them, even when the file cannot
            // be read.
            responseVm.SuccessList = new List<BulkMasterEmployeeVM>();
            responseVm.FailedList = new List<BulkMasterEmployeeVM>();
            var userId = GetUserIdFromAccessToken();

            string fileData = null;

            try
            {
                // The expected column keys are the member names of EmployeExcelColumns; the Select
                // over strings returns them unchanged.
                string[]? excelKeys = Enum.GetNames(typeof(EnumList.EmployeExcelColumns)).Select(x => x.ToString()).ToArray();
                // An InvalidExpressionException from the reader has its message appended to the
                // reply as the offending keys; any other exception gives the generic "Invalid
                // File". Either way nothing is processed.
                fileData = ReadExcelasJSON(file, excelKeys);
            }
            catch (InvalidExpressionException ex)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Excel format is invalid with keys " + ex.Message;
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }
            catch (Exception)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Invalid File";
                responseHelper.Data = responseVm;
                return BadRequest(responseHelper);
            }

            // deserialize JSON directly from a file
            var readOutput = JsonConvert.DeserializeObject<List<BulkMasterEmployeeVM>>(fileData);
            // Spreadsheet rows are mapped into create models so each row can go through the same
            // Create or Modify calls as the single-record endpoints.
            var employeeVMList = _mapper.Map<List<BulkMasterEmployeeVM>, List<CreateMasterEmployeeVM>>(readOutput);

            // rowNumber counts processed rows, not spreadsheet lines: every SuccessedRecord or
            // FailedRecord call stamps the current value and returns it plus one. Example: first
            // row fails as 1, second succeeds as 2.
            int rowNumber = 1;
            // Loaded once before the loop as a list, so username and duplicate lookups below see
            // only employees that existed when the import began, not those created by earlier rows
            // of this file.
            var empoyeeList = _masterEmployeeService.GetAllData();

            // Each row's work, including its own database saves, runs inside the try below, so an
            // exception marks only that row failed.
            foreach (var createEmployeeVM in employeeVMList)
            {
                try
                {
                    //BusinessLogic-Starts
                    var isvalididationList = from pi in createEmployeeVM.GetType().GetProperties()
                                             where pi.PropertyType == typeof(string)
                                             select (string)pi.GetValue(createEmployeeVM);
                    // When every string property of the row is null or empty the loop breaks, so
                    // the first blank row ends the import and later rows are never read or
                    // numbered.
                    if (isvalididationList.All(value => string.IsNullOrEmpty(value)))
                    {
                        break;
                    }
                    // Fresh lists per row; the region, branch and sales office steps below fill
                    // them with at most one id each.
                    createEmployeeVM.RegionList = new List<RegionVM>();
                    createEmployeeVM.BranchList = new List<BranchVM>();
                    createEmployeeVM.SalesOfficeList = new List<SalesOfficeVM>();
                    // Accumulates one fragment per unresolved name; any content fails the row at
                    // the end of the lookups.
                    var validationMessage = string.Empty;               

                    //Department valiation check
                    if (!String.IsNullOrEmpty(createEmployeeVM.Department) && createEmployeeVM.Department.ToLower() != "null")
                    {
                        // The stored name is trimmed and lowered while the cell value is only
                        // lowered, so " Sales " in the table matches "SALES" in the file, but a
                        // cell with surrounding spaces does not match.
                        var department = _masterDepartment.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.Department.ToLower());
                        if (department == null)
                        {
                            // Only IsOverWrite of "null" or "2" (any case) allows creating a
                            // missing department; any other value, e.g. "0" or "1", records the
                            // name as not found. A null IsOverWrite throws on ToLower and the row
                            // fails with that exception's message.
                            if (createEmployeeVM.IsOverWrite.ToLower() != "null" && createEmployeeVM.IsOverWrite.ToLower() != "2") 
                            {
                                validationMessage = validationMessage + " Department :" + createEmployeeVM.Department;
                            }
                            else
                            {
                                // The new department is saved right away and then looked up again
                                // by name to get its id, so it stays in the table even if this row
                                // fails later.
                                _masterDepartment.Add(new MasterDepartment
                                {
                                    Name = createEmployeeVM.Department,
                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now
                                });
                                _masterDepartment.Save();
                                createEmployeeVM.MasterDepartmentId = _masterDepartment.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.Department.ToLower()).Id;
                            }
                        }
                        else
                        {
                            createEmployeeVM.MasterDepartmentId = department.Id;
                        }
                    }
                    //Designation Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.Designation) && createEmployeeVM.Designation.ToLower() != "null")
                    {
                        // Designations are matched on Code, not Name, and are never created; a
                        // match fills the master id, the actual designation id and its
                        // description.
                        var designation = _masterDesignation.Find(x => x.Code.Trim().ToLower() == createEmployeeVM.Designation.ToLower());                                       
                        if (designation == null)
                        {
                            validationMessage = validationMessage + " , Designation :" + createEmployeeVM.Designation;
                        }
                        else
                        {
                            createEmployeeVM.MasterDesignationId = designation.Id;
                            createEmployeeVM.ActualDesignationId = designation.Id;
                            createEmployeeVM.ActualDesignation = designation.Description;
                        }
                    }
                    //Region Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.Region) && createEmployeeVM.Region.ToLower() != "null")
                    {
                        // Same create-or-fail rule as departments, keyed on IsOverWrite; the
                        // resolved id is added to RegionList instead of a single id field.
                        var region = _masterRegion.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.Region.ToLower());
                        if (region == null)
                        {
                            if (createEmployeeVM.IsOverWrite.ToLower() != "null" && createEmployeeVM.IsOverWrite.ToLower() != "2")
                            {
                                validationMessage = validationMessage + " , Region :" + createEmployeeVM.Region;
                            }
                            else
                            {                            
                                _masterRegion.Add(new MasterRegion
                                {
                                    Name = createEmployeeVM.Region,
                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now
                                });
                               _masterRegion.Save();
                                // The region is saved and re-read by name so its generated id can
                                // go into RegionList.
                                createEmployeeVM.RegionList.Add(new RegionVM() { MasterRegionId = _masterRegion.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.Region.ToLower()).Id });
                            }
                        }
                        else
                        {
                            createEmployeeVM.RegionList.Add(new RegionVM() { MasterRegionId = region.Id });
                        }
                    }
                    //Branch Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.Branch) && createEmployeeVM.Branch.ToLower() != "null")
                    {
                        // Same pattern for branches; the branch id is added to BranchList.
                        var branch = _masterBranch.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.Branch.ToLower());
                        if (branch == null)
                        {
                            if (createEmployeeVM.IsOverWrite.ToLower() != "null" && createEmployeeVM.IsOverWrite.ToLower() != "2")
                            {
                                validationMessage = validationMessage + " , Branch :" + createEmployeeVM.Branch;
                            }
                            else
                            {
                                // A new branch takes RegionList[0], so the row's Region must have
                                // resolved above; with an empty RegionList the indexer throws and
                                // the catch below fails the row.
                                _masterBranch.Add(new MasterBranch
                                {
                                    MasterRegionId = createEmployeeVM.RegionList[0].MasterRegionId,
                                    Name = createEmployeeVM.Branch,
                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now
                                });
                                _masterBranch.Save();
                                createEmployeeVM.BranchList.Add(new BranchVM() { MasterBranchId = _masterBranch.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.Branch.ToLower()).Id });
                            }
                        }
                        else
                        {
                            createEmployeeVM.BranchList.Add(new BranchVM() { MasterBranchId = branch.Id });
                        }
                    }
                    //Sales Office Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.SalesOffice) && createEmployeeVM.SalesOffice.ToLower() != "null")
                    {
                        var salesOffice = _masterSalesOffice.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.SalesOffice.ToLower());
                        if (salesOffice == null)
                        {
                            if (createEmployeeVM.IsOverWrite.ToLower() != "null" && createEmployeeVM.IsOverWrite.ToLower() != "2")
                            {
                                validationMessage = validationMessage + " , SalesOffice :" + createEmployeeVM.SalesOffice;
                            }
                            else
                            {
                                // A new sales office takes BranchList[0], so the row's Branch must
                                // have resolved first; otherwise the indexer throws and the row
                                // fails.
                                _masterSalesOffice.Add(new MasterSalesOffice
                                {
                                    MasterBranchId = createEmployeeVM.BranchList[0].MasterBranchId,
                                    Name = createEmployeeVM.SalesOffice,
                                    CreatedBy = userId,
                                    CreatedDate = DateTime.Now
                                });
                                _masterSalesOffice.Save();
                                createEmployeeVM.SalesOfficeList.Add(new SalesOfficeVM() { MasterSalesOfficeId = _masterSalesOffice.Find(x => x.Name.Trim().ToLower() == createEmployeeVM.SalesOffice.ToLower()).Id });
                            }
                        }
                        else
                        {
                            createEmployeeVM.SalesOfficeList.Add(new SalesOfficeVM() { MasterSalesOfficeId = salesOffice.Id });
                        }
                    }
                    //COPSNextUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.COPSNextUser) && createEmployeeVM.COPSNextUser.ToLower() != "null")
                    {
                        // Usernames are matched on the pre-loaded snapshot, trimmed and lowered,
                        // skipping employees with no username.
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.COPSNextUser.ToLower());
                        if (employee == null)
                        {
                            validationMessage = validationMessage + " , COPSNextUser :" + createEmployeeVM.COPSNextUser;
                        }
                        else
                        {
                            createEmployeeVM.COPSNextUserId = employee.Id;
                            // A resolved next user also marks this row as a main user and sums the
                            // two load caps. Example: MaxLoadOwnBranch "5" and MaxLoadOtherBranch
                            // null give MaxLoadPerDay 5 + 0 = 5.
                            createEmployeeVM.IsCOPSMainUser = true;
                            createEmployeeVM.MaxLoadPerDay = (createEmployeeVM.MaxLoadOwnBranch != null ? Convert.ToInt32(createEmployeeVM.MaxLoadOwnBranch) : 0) + (createEmployeeVM.MaxLoadOtherBranch != null ? Convert.ToInt32(createEmployeeVM.MaxLoadOtherBranch) : 0);
                        }
                    }
                    //OutofOfficeUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.OutofOfficeUser) && createEmployeeVM.OutofOfficeUser.ToLower() != "null")
                    {
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.OutofOfficeUser.ToLower());
                        if (employee == null)
                        {
                            validationMessage = validationMessage + " , OutofOfficeUser :" + createEmployeeVM.OutofOfficeUser;
                        }
                        else
                        {
                            createEmployeeVM.OutOfOfficeUserId = employee.Id;
                        }
                    }
                    //Sales QuotationApprovalUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.QuotationApprovalUser) && createEmployeeVM.QuotationApprovalUser.ToLower() != "null")
                    {
                        // Same username lookup; a match sets QuotationApprovalUserId, a miss adds
                        // a QuotationApprovalUser fragment.
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.QuotationApprovalUser.ToLower());
                        if (!String.IsNullOrEmpty(createEmployeeVM.QuotationApprovalUser) && employee == null)
                        {
                            validationMessage = validationMessage + " , QuotationApprovalUser :" + createEmployeeVM.QuotationApprovalUser;
                        }
                        else
                        {
                            createEmployeeVM.QuotationApprovalUserId = employee.Id;
                        }
                    }
                    //DisassemblyApprovalUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.DisassemblyApprovalUser) && createEmployeeVM.DisassemblyApprovalUser.ToLower() != "null")
                    {
                        // A match sets DisassemblyApprovalUserId; a miss adds a fragment to the
                        // row's error text.
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.DisassemblyApprovalUser.ToLower());
                        if (employee == null)
                        {
                            validationMessage = validationMessage + " , DisassemblyApprovalUser :" + createEmployeeVM.DisassemblyApprovalUser;
                        }
                        else
                        {
                            createEmployeeVM.DisassemblyApprovalUserId = employee.Id;
                        }
                    }
                    //CustomerApprovalUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.CustomerApprovalUser) && createEmployeeVM.CustomerApprovalUser.ToLower() != "null")
                    {
                        // A match sets CustomerApprovalUserId from the snapshot; a miss adds a
                        // fragment.
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.CustomerApprovalUser.ToLower());
                        if (employee == null)
                        {
                            validationMessage = validationMessage + " , CustomerApprovalUser :" + createEmployeeVM.CustomerApprovalUser;
                        }
                        else
                        {
                            createEmployeeVM.CustomerApprovalUserId = employee.Id;
                        }
                    }
                    //PaymentApprovalUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.PaymentApprovalUser) && createEmployeeVM.PaymentApprovalUser.ToLower() != "null")
                    {
                        // The spreadsheet's PaymentApprovalUser column fills
                        // PaymentTypeApprovalUserId.
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.PaymentApprovalUser.ToLower());
                        if (employee == null)
                        {
                            validationMessage = validationMessage + " , PaymentApprovalUser :" + createEmployeeVM.PaymentApprovalUser;
                        }
                        else
                        {
                            createEmployeeVM.PaymentTypeApprovalUserId = employee.Id;
                        }
                    }
                    //FOCApprovalUser Validation Check
                    if (!String.IsNullOrEmpty(createEmployeeVM.FOCApprovalUser) && createEmployeeVM.FOCApprovalUser.ToLower() != "null")
                    {
                        // Last lookup; a match sets FOCApprovalUserId, a miss adds a fragment.
                        var employee = empoyeeList.FirstOrDefault(x => x.Username != null && x.Username.Trim().ToLower() == createEmployeeVM.FOCApprovalUser.ToLower());
                        if (employee == null)
                        {
                            validationMessage = validationMessage + " , FOCApprovalUser :" + createEmployeeVM.FOCApprovalUser;
                        }
                        else
                        {
                            createEmployeeVM.FOCApprovalUserId = employee.Id;
                        }
                    }
                    // All lookup misses are reported together. Example: department found but
                    // designation "XYZ" missing gives "Data not found , Designation :XYZ"; a
                    // missing department alone gives "Data not found Department :..." with no
                    // comma.
                    if (!string.IsNullOrEmpty(validationMessage))
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "Data not found" + validationMessage);
                        continue;
                    }
                    // ModelState belongs to the request that carried the file, not to this row, so
                    // when it is invalid every row reaching this point fails with "Failed
                    // request".
                    if (!ModelState.IsValid)
                    {
                        rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "Failed request");
                        continue;
                    }

                    // An active, undeleted employee with the same name in the same department
                    // turns this row into an update; otherwise it becomes a new record.
                    if (await _masterEmployeeService.Exists(x => x.Name == createEmployeeVM.Name && x.MasterDepartmentId == createEmployeeVM.MasterDepartmentId && !x.IsDelete && x.IsActive == true))
                    {
                        // Only IsOverWrite "0" refuses to overwrite; "null", "1", "2" and any
                        // other value continue to the update.
                        if (createEmployeeVM.IsOverWrite.ToLower() != "null" && createEmployeeVM.IsOverWrite.ToLower() == "0")
                        {
                            rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "Data already exist");
                            continue;
                        }

                        // The existing employee is taken from the snapshot by name, department and
                        // IsActive, and its id and linked user id steer the checks that follow.
                        EditMasterEmployeeVM editemployeeVM = _mapper.Map<CreateMasterEmployeeVM, EditMasterEmployeeVM>(createEmployeeVM);
                        var empData = empoyeeList.FirstOrDefault(x => x.Name == editemployeeVM.Name && x.MasterDepartmentId == editemployeeVM.MasterDepartmentId && x.IsActive);
                        int empId = empData.Id;
                        int? empUserId = empData.UserId;
                        // The overwrite reactivates the record and sets IsForceEdit, the flag the
                        // Edit endpoint treats as overriding another user's claim; this path calls
                        // Modify directly without that claim check.
                        editemployeeVM.IsActive = true;
                        editemployeeVM.IsForceEdit = true;
                        editemployeeVM.Id = empId;

                        // The login-name check runs only when the existing employee has a linked
                        // user, and that user is excluded so keeping the same name passes.
                        if (empUserId.HasValue)
                        {
                            if (await _userService.Exists(x => x.UserName == createEmployeeVM.UserName && x.Id != empUserId.Value))
                            {
                                rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "UserName already exist");
                                continue;
                            }
                        }

                        // Mirrors Edit: name plus email must not belong to another undeleted
                        // employee.
                        if (await _masterEmployeeService.Exists(x => x.Name == editemployeeVM.Name && x.Email == editemployeeVM.Email && x.Id != empId && !x.IsDelete))
                        {
                            rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "Data already exist");
                            continue;
                        }

                        // Mirrors Edit's priority rule, excluding the employee being overwritten.
                        if (editemployeeVM.IsCOPSMainUser && editemployeeVM.PriorityOtherBranch is not null)
                        {
                            if (await _masterEmployeeService.Exists(x => x.PriorityOtherBranch == editemployeeVM.PriorityOtherBranch && x.Id != empId && !x.IsDelete))
                            {
                                rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "Priority already exists for other user");
                                continue;
                            }
                        }

                        // Unlike the Edit endpoint, Save follows Modify here, and the row is
                        // stamped as edited.
                        await _masterEmployeeService.Modify(editemployeeVM, GetUserIdFromAccessToken(), _appSettings.DefaultPassword);
                        await _masterEmployeeService.Save();
                        rowNumber = SuccessedRecord(responseVm, rowNumber, createEmployeeVM, "Record successfully edited");
                    }
                    else
                    {                        
                        // Create path: the name-and-department duplicate is already ruled out, so
                        // only the login-name and priority checks from Add remain.
                        if (await _userService.Exists(x => x.UserName == createEmployeeVM.UserName))
                        {
                            rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "UserName already exist");
                            continue;
                        }

                        // Applies when the row became a main user, for example through a resolved
                        // COPSNextUser, and a priority was given.
                        if (createEmployeeVM.IsCOPSMainUser && createEmployeeVM.PriorityOtherBranch is not null)
                        {
                            if (await _masterEmployeeService.Exists(x => x.PriorityOtherBranch == createEmployeeVM.PriorityOtherBranch && !x.IsDelete))
                            {
                                rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, "Priority already exists for other user");
                                continue;
                            }
                        }

                        // Same Create and Save pair as Add, with the importer's id and the default
                        // password.
                        await _masterEmployeeService.Create(createEmployeeVM, GetUserIdFromAccessToken(), _appSettings.DefaultPassword);
                        await _masterEmployeeService.Save();
                        rowNumber = SuccessedRecord(responseVm, rowNumber, createEmployeeVM, "Record successfully created");
                    }
                }
                catch (Exception exception)
                {
                    // Any exception, from a lookup, an indexer or a service call, fails this row
                    // with the exception text; saves already made for this row are not undone.
                    rowNumber = FailedRecord(responseVm, rowNumber, createEmployeeVM, exception.Message);
                    continue;
                }
                //BusinessLogic-Ends
            }
            // The import always answers 200 once the file is read; per-row outcomes are only in
            // SuccessList and FailedList.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = responseVm;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Maps the processed create model back to the spreadsheet row shape, stamps message and
        /// number, and adds it to SuccessList. It returns the next number rather than changing the
        /// caller's, so callers must assign the result.
        /// </summary>
        private int SuccessedRecord(BulkMasterEmployeeResponseVM responseVm, int rowNumber, CreateMasterEmployeeVM createEmployeeVM, string SuccessMessage)
        {
            var bulkMasterEmployeeVM = _mapper.Map<CreateMasterEmployeeVM, BulkMasterEmployeeVM>(createEmployeeVM);
            bulkMasterEmployeeVM.StatusMessage = SuccessMessage;
            bulkMasterEmployeeVM.RowNumber = rowNumber;
            responseVm.SuccessList.Add(bulkMasterEmployeeVM);
            rowNumber++;
            return rowNumber;
        }

        /// <summary>
        /// Counterpart of SuccessedRecord for FailedList, with the same numbering rule, so
        /// successes and failures share one running sequence.
        /// </summary>
        private int FailedRecord(BulkMasterEmployeeResponseVM responseVm, int rowNumber, CreateMasterEmployeeVM createEmployeeVM, string validationMessage)
        {
            var bulkMasterEmployeeVM = _mapper.Map<CreateMasterEmployeeVM, BulkMasterEmployeeVM>(createEmployeeVM);
            bulkMasterEmployeeVM.StatusMessage = validationMessage;
            bulkMasterEmployeeVM.RowNumber = rowNumber;
            responseVm.FailedList.Add(bulkMasterEmployeeVM);
            rowNumber++;
            return rowNumber;
        }
    }
}
