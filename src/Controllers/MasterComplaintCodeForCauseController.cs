using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using PeldaTec.WebApi.Helpers;
using System;
using Contract.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for complaint-code-for-cause master data. Every action runs the TokenVerify
    /// filter first, and the user id and role come from the access token.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterComplaintCodeForCauseController : BaseController<IMasterComplaintCodeForCauseService>
    {
        private IMasterComplaintCodeForCauseService _masterComplaintCodeForCauseServiceService;
        private ITokenService _tokenService;

        private readonly AppSettings _appSettings;
        public MasterComplaintCodeForCauseController(IMasterComplaintCodeForCauseService masterComplaintCodeForCauseService, ITokenService tokenService,
            IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterComplaintCodeForCauseServiceService = masterComplaintCodeForCauseService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();

            var data = await _masterComplaintCodeForCauseServiceService.GetAllData();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // Only an explicit true passes the caller's id to the lookup; null and false both use
            // the plain lookup.
            if (editable.HasValue && editable.Value)
            {
                var tokenVerifyUserId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterComplaintCodeForCauseServiceService.GetDataById(id, tokenVerifyUserId);
            }
            else
            {
                responseHelper.Data = await _masterComplaintCodeForCauseServiceService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty body, so the Status and Message set above never reach
                // the client. The same holds in Delete.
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
            var responseHelper = new ResponseHelper();

            // Value unwraps the token's user id, so this call needs that id to be present.
            await _masterComplaintCodeForCauseServiceService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            var data = new PaginationResult<ViewMasterComplaintCodeForCauseVM>();
            // The role claim must match AdminRoleText exactly to see every record; any other role
            // gets a page filtered by the caller's user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterComplaintCodeForCauseServiceService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());

            }
            else
            {
                data = await _masterComplaintCodeForCauseServiceService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterComplaintCodeForCauseVM createMasterComplaintCodeForCause)
        {
            var responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The HTTP response is 400, while the body's Status field carries 424.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted records count as duplicates here, so a Code held by an
            // inactive or deleted record can be created again.
            var exist = await _masterComplaintCodeForCauseServiceService.Exists(x => x.Code == createMasterComplaintCodeForCause.Code && !x.IsDelete && x.IsActive == true);

            if (exist)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterComplaintCodeForCause;
                return Conflict(responseHelper);
            }

            await _masterComplaintCodeForCauseServiceService.Create(createMasterComplaintCodeForCause, GetUserIdFromAccessToken());
            await _masterComplaintCodeForCauseServiceService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterComplaintCodeForCause;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterComplaintCodeForCauseVM editMasterComplaintCodeForCause)
        {
            var responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive, so an inactive record with the
            // same Code blocks an edit but not a create. The record's own Id is excluded so saving
            // it unchanged is allowed.
            var exist = await _masterComplaintCodeForCauseServiceService.Exists(x => x.Code == editMasterComplaintCodeForCause.Code && x.Id != editMasterComplaintCodeForCause.Id && !x.IsDelete);

            if (exist)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterComplaintCodeForCause;
                return Conflict(responseHelper);
            }
            var item = await _masterComplaintCodeForCauseServiceService.GetDataById(editMasterComplaintCodeForCause.Id);
            // executes if the current user holds the edit lock or forces the edit
            if ((item != null && item.EditingBy == GetUserIdFromAccessToken()) || editMasterComplaintCodeForCause.IsForceEdit == true)

            {
                await _masterComplaintCodeForCauseServiceService.Modify(editMasterComplaintCodeForCause, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterComplaintCodeForCause;
            }
            // executes if someother user is Editing
            else
            {
                // A lock conflict still returns HTTP 200 and skips Modify, so clients can tell it
                // apart from success only by Message.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterComplaintCodeForCause;
            }

            return Ok(responseHelper);
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();

            await _masterComplaintCodeForCauseServiceService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            var isDeleted = await _masterComplaintCodeForCauseServiceService.Delete(id);

            // Delete yields three outcomes: null means nothing was found, false means the record
            // is still active, and true means it was deleted.
            if (isDeleted is null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (isDeleted is false)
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
