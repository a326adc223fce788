using PeldaTec.WebApi.Helpers;
using Contracts.Common;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.WebApi;
using PeldaTec.WebApi.Filters;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for master sub-departments. Every action needs the TokenVerify filter, and
    /// the caller's id and role are read from the access token.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterSubDepartmentController : BaseController<IMasterSubDepartmentService>
    {
        private IMasterSubDepartmentService _masterSubDepartmentService;
        private ITokenService _tokenService;
        private ResponseHelper responseHelper = new ResponseHelper();
        private readonly AppSettings _appSettings;

        public MasterSubDepartmentController(IMasterSubDepartmentService subDepartmentService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterSubDepartmentService = subDepartmentService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }



        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            List<ViewMasterSubDepartment> lisDept = await _masterSubDepartmentService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = lisDept;
            return Ok(responseHelper);
        }

        

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only an explicit true passes the caller's id as editingBy. Null and false both take
            // the plain read.
            if (editable.HasValue && editable == true)
            {
                int? editingBy = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterSubDepartmentService.GetDataById(id, editingBy);
            }
            else
                responseHelper.Data = await _masterSubDepartmentService.GetDataById(id);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent() sends no body, so the Status and Message set above never reach the
                // client.
                return NoContent();
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";

            return Ok(responseHelper);
        }

        [HttpGet()]
        [Route("GetByDepartmentIds")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByDepartmentIds([FromQuery] int[] departmentIds)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Task.FromResult only wraps the result, so the lookup itself runs synchronously on
            // the request thread.
            List<SelectionDataVM> masterSub = await Task.FromResult(_masterSubDepartmentService.GetDataByDepartmentIds(departmentIds));

            // An empty list is not null and still returns 200.
            if (masterSub == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                responseHelper.Data = masterSub;
                return NoContent();
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterSub;

            return Ok(responseHelper);
        }
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // This needs a user id in the token. Calling .Value on a null int? throws
            // InvalidOperationException.
            await _masterSubDepartmentService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }


        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterSubDepartment> locations = new PaginationResult<ViewMasterSubDepartment>();

            // Non-admin callers get results scoped to their own user id. Only the role text equal
            // to AdminRoleText sees everything.
            if (this.GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                locations = await _masterSubDepartmentService.GetAllDataByPagination(PageNumber, PageSize, this.GetUserIdFromAccessToken());
            else
                locations = await _masterSubDepartmentService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = locations;
            return Ok(responseHelper);
        }


        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterSubDepartment subDepartmentVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The HTTP response is 400, while the body's Status field carries 424.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // A name only counts as a duplicate within the same MasterDepartmentId and among
            // active, non-deleted rows. A name used by an inactive row can be added again.
            if (await _masterSubDepartmentService.Exists(x => x.Name == subDepartmentVM.Name && x.MasterDepartmentId == subDepartmentVM.MasterDepartmentId
                && x.IsDelete == false && x.IsActive == true))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = subDepartmentVM;

                return Conflict(responseHelper);
            }

            await _masterSubDepartmentService.Create(subDepartmentVM, GetUserIdFromAccessToken());
            // Create and Save are separate calls, so Save must stay after Create.
            await _masterSubDepartmentService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = subDepartmentVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterSubDepartment masterSubDepartmentVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive and excludes the record's own Id.
            // Renaming to a name held by an inactive, non-deleted sibling is rejected here.
            if (await _masterSubDepartmentService.Exists(x => x.Name == masterSubDepartmentVM.Name && x.Id != masterSubDepartmentVM.Id
            && x.MasterDepartmentId == masterSubDepartmentVM.MasterDepartmentId && x.IsDelete == false))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterSubDepartmentVM;

                return Conflict(responseHelper);
            }

            MasterSubDepartmentVM dept = await _masterSubDepartmentService.GetDataById(masterSubDepartmentVM.Id);
            // Only the user recorded in EditingBy may modify the record. IsForceEdit set to true
            // bypasses this lock, because the || applies to the whole left side.
            if(dept != null && (dept.EditingBy == GetUserIdFromAccessToken()) || masterSubDepartmentVM.IsForceEdit == true)
            {
                await _masterSubDepartmentService.Modify(masterSubDepartmentVM, GetUserIdFromAccessToken());

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterSubDepartmentVM;

                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200 and echoes the input, so clients must
                // check Message to tell a refusal from success.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = masterSubDepartmentVM;

                return Ok(responseHelper);
            }

            
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // This sets IsActive to the given value rather than flipping the stored value, so
            // repeating the call gives the same state.
            await _masterSubDepartmentService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            bool? isDeleted = await _masterSubDepartmentService.Delete(id);

            if (isDeleted == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (!isDeleted.Value)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully deleted";

            return Ok(responseHelper);
        }



    }
}
