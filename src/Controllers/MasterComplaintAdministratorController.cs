using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;
using Contracts.Common;
using Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action below requires the TokenVerify filter, and the caller's id and role come from
    /// that access token.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Route("api/[controller]")]
    [ApiController]public class MasterComplaintAdministratorController : BaseController<IMasterComplaintAdministratorService>
    {
        private IMasterComplaintAdministratorService _masterComplaintAdministratorService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterComplaintAdministratorController(IMasterComplaintAdministratorService masterComplaintAdministratorService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;

            _masterComplaintAdministratorService = masterComplaintAdministratorService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _masterComplaintAdministratorService.GetAllData();         
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The caller's id is passed to the service only when editable is true. Null and false
            // both take the plain lookup.
            if (editable != null && editable == true)
            {
                var userId = GetUserIdFromAccessToken();

                responseHelper.Data = await _masterComplaintAdministratorService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterComplaintAdministratorService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the client sees only the 204 status and not the
                // message set above.
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterComplaintAdministratorService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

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
            var result = new PaginationResult<ViewMasterComplaintAdministratorVM>();
            
            // This is an ordinal, case-sensitive string comparison with the configured admin role.
            // Any other role, including a missing one, gets only the rows scoped to its own user
            // id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                result = await _masterComplaintAdministratorService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                result = await _masterComplaintAdministratorService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterComplaintAdministratorVM complaintAdministratorVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // A duplicate is a row with the same complaint type, plant and employee that is
                // neither deleted nor inactive. Rows that are deleted or inactive do not block
                // creation.
                if (await _masterComplaintAdministratorService.Exists(x => x.MasterComplaintTypeId == complaintAdministratorVM.MasterComplaintTypeId && x.MasterPlantId == complaintAdministratorVM.MasterPlantId && x.MasterEmployeeId == complaintAdministratorVM.MasterEmployeeId && !x.IsDelete && x.IsActive == true))
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = complaintAdministratorVM;
                    return Conflict(responseHelper);
                }

                await _masterComplaintAdministratorService.Create(complaintAdministratorVM, GetUserIdFromAccessToken());

                await _masterComplaintAdministratorService.Save();
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = complaintAdministratorVM;
                return Ok(responseHelper);
            }
            responseHelper.Status = StatusCodes.Status424FailedDependency;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterComplaintAdministratorVM complaintAdministratorVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // This duplicate check leaves out the record being edited (Id !=), so saving a row
            // with unchanged keys does not conflict with itself. Deleted rows are ignored, but
            // unlike Add, inactive rows still count.
            if (await _masterComplaintAdministratorService.Exists(x => x.Id != complaintAdministratorVM.Id && x.MasterComplaintTypeId == complaintAdministratorVM.MasterComplaintTypeId && x.MasterPlantId == complaintAdministratorVM.MasterPlantId && x.MasterEmployeeId == complaintAdministratorVM.MasterEmployeeId && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = complaintAdministratorVM;
                return Conflict(responseHelper);
            }

            var getModified = await _masterComplaintAdministratorService.GetDataById(complaintAdministratorVM.Id);
            // The edit goes ahead only when the caller's id matches the record's EditingBy, or
            // when IsForceEdit is true. IsForceEdit skips the lock check even when the lookup
            // found no record.
            if ((getModified != null && getModified.EditingBy == GetUserIdFromAccessToken()) || complaintAdministratorVM.IsForceEdit == true)
            {
                await _masterComplaintAdministratorService.Modify(complaintAdministratorVM, GetUserIdFromAccessToken());

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = complaintAdministratorVM;
                return Ok(responseHelper);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = complaintAdministratorVM;
            return Ok(responseHelper);

        }

        /// <summary>
        /// Both values bind from one path segment, for example PUT
        /// api/MasterComplaintAdministrator/5,true sets id 5 active.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterComplaintAdministratorService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Delete returns a nullable bool. Null gives 204, false means the record is active and
            // is kept (400), and true means it was removed (200).
            var result = await _masterComplaintAdministratorService.Delete(id);
            if (result == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";

                return NoContent();
            }
            if (result == false)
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
