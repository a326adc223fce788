using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Serves CRUD, pagination and edit-lock endpoints for rejection master data. Every action
    /// requires the TokenVerify filter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterRejectionController : BaseController<IMasterRejectionService>
    {
        private IMasterRejectionService _masterRejectionService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterRejectionController(
            IMasterRejectionService masterRejectionService,
            ITokenService tokenService,
            IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterRejectionService = masterRejectionService;
            _tokenService = tokenService;

        }

        [HttpGet]
        [Route("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var list = await _masterRejectionService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = list;
            return Ok(responseHelper);
        }


        [HttpGet]
        [Route("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // The caller's id is passed only when editable is true. Otherwise null is passed.
            if (editable == true)
                responseHelper.Data = await _masterRejectionService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterRejectionService.GetDataById(id, null);
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the response helper's fields are not returned.
                return NoContent();

            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // Value throws if the access token yields no user id.
            await _masterRejectionService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {

            var responseHelper = new ResponseHelper();
            var result = new PaginationResult<ViewMasterRejectionVM>();

            // Non-admin callers get results filtered by their own user id. The admin role passes
            // null to get all records.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                result = await _masterRejectionService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());

            }
            else
            {
                result = await _masterRejectionService.GetAllDataByPagination(PageNumber, PageSize, null);

            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterRejectionVM createMasterRejectionVM)
        {
            var responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body reports 424, but the HTTP status is 400.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted records count as duplicates.
            var exists = await _masterRejectionService
                .Exists(x => x.Name == createMasterRejectionVM.Name && !x.IsDelete && x.IsActive == true);
            if (exists)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterRejectionVM;
                return Conflict(responseHelper);
            }

            // Create does not persist by itself, so Save must follow it.
            await _masterRejectionService.Create(createMasterRejectionVM, GetUserIdFromAccessToken());
            await _masterRejectionService.Save();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterRejectionVM;
            return Ok(responseHelper);
        }


        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterRejectionVM editMasterRejectionVM)
        {
            var responseHelper = new ResponseHelper();
            // This duplicate check ignores IsActive, unlike Add. An inactive record with the same
            // name blocks a rename but not a create. The record's own Id is excluded so it can
            // keep its name.
            var exists = await _masterRejectionService.Exists(x => x.Name == editMasterRejectionVM.Name && x.Id != editMasterRejectionVM.Id && !x.IsDelete);
            if (exists)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterRejectionVM;
                return Conflict(responseHelper);
            }
            var existingData = await _masterRejectionService.GetDataById(editMasterRejectionVM.Id, null);
            // Editing is allowed only when the caller's id matches the record's EditingBy, or when
            // IsForceEdit is set. A force edit calls Modify even when no record was found.
            if ((existingData != null && existingData.EditingBy == GetUserIdFromAccessToken()) || editMasterRejectionVM.IsForceEdit == true)
            {
                await _masterRejectionService.Modify(editMasterRejectionVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterRejectionVM;
                return Ok(responseHelper);
            }
            else
            {
                // A clash with another editor still returns HTTP 200, so clients must check the
                // message rather than the status code.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterRejectionVM;
                return Ok(responseHelper);
            }
        }


        /// <summary>
        /// The route takes id and isActive separated by a comma, for example PUT
        /// api/MasterRejection/5,false.
        /// </summary>
        [HttpPut]
        [Route("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterRejectionService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }


        [HttpDelete]
        [Route("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            // Delete returns one of three results: null means no record, false means the record is
            // still active, and true means it was deleted.
            var check = await _masterRejectionService.Delete(id);
            if (check == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                // NoContent sends no body, so the status and message set above never reach the
                // client.
                return NoContent();

            }
            if (!check.Value)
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
