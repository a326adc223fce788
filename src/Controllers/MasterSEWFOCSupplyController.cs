using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldaTec.Entities.Models;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.Extensions.Options;
using Entities.ViewModel;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// This controller serves CRUD endpoints for MasterSEWFOCSupply records. Every action runs
    /// behind the TokenVerify filter, which the user-id and role lookups depend on.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterSEWFOCSupplyController : BaseController<IMasterSEWFOCSupplyService>
    {
        private IMasterSEWFOCSupplyService _masterSEWFOCSupplyService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterSEWFOCSupplyController(IMasterSEWFOCSupplyService masterSEWFOCSupplyService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            // The settings are read once when the controller is constructed. AdminRoleText is the
            // only setting used here.
            _appSettings = appSettings.Value;
            _masterSEWFOCSupplyService = masterSEWFOCSupplyService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// GetAlls
        /// </summary>
        /// <returns>MasterSEWFOCSupply List</returns>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterSEWFOCSupplyService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The caller's user id is passed to the service only when editable is true. A null
            // editable is treated like false.
            if (editable == true)
                responseHelper.Data = await _masterSEWFOCSupplyService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterSEWFOCSupplyService.GetDataById(id);

            // NoContent() sends an empty 204 response, so the message set here never reaches the
            // client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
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
            // This releases the caller's editing hold on the record. The id is echoed back in
            // Data.
            await _masterSEWFOCSupplyService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        /// <summary>
        /// GetAllByPagination
        /// </summary>
        /// <returns>MasterSEWFOCSupply List</returns>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterSEWFOCSupplyVM> list = new PaginationResult<ViewMasterSEWFOCSupplyVM>();

            // Non-admin callers get a page filtered by their own user id, and admins get the
            // unfiltered page. The role match is an exact, case-sensitive string comparison with
            // AdminRoleText.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                list = await _masterSEWFOCSupplyService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                list = await _masterSEWFOCSupplyService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = list;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterSEWFOCSupplyVM masterSEWFOCSupplyVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The HTTP status is 400, while the body carries 424 in Status.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted records count as duplicates, so a name held by an inactive
            // or deleted record can be added again.
            var isExist = await _masterSEWFOCSupplyService.Exists(x => x.Name == masterSEWFOCSupplyVM.Name && x.IsDelete == false && x.IsActive == true);
            if (isExist)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterSEWFOCSupplyVM;
                return Conflict(responseHelper);
            }

            // Create is followed by an explicit Save. The response is sent only after both
            // complete.
            await _masterSEWFOCSupplyService.Create(masterSEWFOCSupplyVM, GetUserIdFromAccessToken());
            await _masterSEWFOCSupplyService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = masterSEWFOCSupplyVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterSEWFOCSupplyVM masterSEWFOCSupplyVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // This duplicate-name check excludes the record being edited and ignores IsActive,
            // unlike Add. So an inactive record with the same name blocks an edit but not an add.
            var isExist = await _masterSEWFOCSupplyService.Exists(x => x.Name == masterSEWFOCSupplyVM.Name && x.Id != masterSEWFOCSupplyVM.Id && x.IsDelete == false);
            if (isExist)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterSEWFOCSupplyVM;
                return Conflict(responseHelper);
            }

            var editingResult = await _masterSEWFOCSupplyService.GetDataById(masterSEWFOCSupplyVM.Id);
            // Saving is allowed only when the stored record's EditingBy matches the caller, or
            // when IsForceEdit is true. A forced edit skips both the ownership check and the null
            // check on the stored record.
            if ((editingResult != null && editingResult.EditingBy == GetUserIdFromAccessToken()) || masterSEWFOCSupplyVM.IsForceEdit == true)
            {
                await _masterSEWFOCSupplyService.Modify(masterSEWFOCSupplyVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterSEWFOCSupplyVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200. Clients can tell it apart from success
                // only by the message text.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = masterSEWFOCSupplyVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Enable or disable a record
        /// </summary>
        /// <param name="id">The ID of the record</param>
        /// <param name="isActive">True to enable.  False to disable</param>
        /// <returns>200 OK response</returns>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The service result is not checked, so this action always reports success once the
            // call completes.
            await _masterSEWFOCSupplyService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        /// <summary>
        /// Delete a record
        /// </summary>
        /// <param name="id">The ID of the record</param>
        /// <returns>200 OK response</returns>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var result = await _masterSEWFOCSupplyService.Delete(id);

            // Delete yields three outcomes. A null result returns 204, false returns 400 because
            // the record is still active, and true returns 200.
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
