using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action uses ServiceFilter, so TokenVerify is resolved from the service container and
    /// must be registered there.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterStatusController : BaseController<IMasterStatusService>
    {
        private IMasterStatusService _masterStatusService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterStatusController(
            IMasterStatusService masterStatusService, global::Contracts.Common.ITokenService tokenService, Microsoft.Extensions.Options.IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterStatusService = masterStatusService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls"), ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper response = new ResponseHelper();
            List<ViewMasterStatusVM> data = await _masterStatusService.GetAllData();
            response.Status = 200;
            response.Message = "Get Data Successfully";
            response.Data = data;
            return Ok(response);
        }

        [HttpGet("{id}"), ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper response = new ResponseHelper();
            // Only an explicit true sends the caller's id; null and false both pass null.
            if (editable.HasValue && editable.Value == true)
            {
                response.Data = await _masterStatusService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                response.Data = await _masterStatusService.GetDataById(id, null);
            }

            if (response.Data == null)
            {
                response.Status = 204;
                response.Message = "Data not found";
                // NoContent sends an empty body, so the response object built above is not
                // returned.
                return NoContent();
            }
            response.Status = 200;
            response.Message = "Get Data Successfully";
            return Ok(response);
        }

        [HttpGet("cancelEditing/{id}"), ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper response = new ResponseHelper();
            // .Value throws InvalidOperationException if the token yields no user id.
            await _masterStatusService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            response.Status = 200;
            response.Message = "Success";
            response.Data = id;
            return Ok(response);
        }


        [HttpGet("GetAllByPagination"), ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper response = new ResponseHelper();
            PaginationResult<ViewMasterStatusVM> data = new PaginationResult<ViewMasterStatusVM>();
            // A string comparison that is ordinal and case-sensitive. Non-admin callers are scoped
            // to their own user id; admins pass null instead.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterStatusService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _masterStatusService.GetAllDataByPagination(PageNumber, PageSize, null);
            }
            response.Status = 200;
            response.Message = "Get Data Successfully";
            response.Data = data;
            return Ok(response);
        }

        [HttpPost, ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterStatusVM createMasterStatusVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // Only active, non-deleted rows count as duplicates, so a name used by an inactive
                // record can be added again.
                if (await _masterStatusService.Exists(x => x.Name == createMasterStatusVM.Name && x.IsDelete != true && x.IsActive == true))
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterStatusVM;
                    return Conflict(responseHelper);
                }
                await _masterStatusService.Create(createMasterStatusVM, GetUserIdFromAccessToken());
                await _masterStatusService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterStatusVM;
                return Ok(responseHelper);
            }
            // The body says 424 while the HTTP status is 400.
            responseHelper.Status = 424;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }

        [HttpPut, ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterStatusVM editMasterStatusVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The duplicate-name check skips this record's own Id and deleted rows but, unlike
            // Add, also counts inactive rows.
            if (await _masterStatusService.Exists(x => x.Name == editMasterStatusVM.Name && x.Id != editMasterStatusVM.Id && x.IsDelete != true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterStatusVM;
                return Conflict(responseHelper);
            }
            // Passes a null user id, as the read-only branch of GetById does, not the caller's id.
            MasterStatusVM x = await _masterStatusService.GetDataById(editMasterStatusVM.Id, null);
            if (x == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            // Once a stored record is the closing status, an edit cannot clear that flag. This
            // keeps at least one closing status; the flag can only be set on other records.
            if (x.IsClosingStatus == true && !editMasterStatusVM.IsClosingStatus)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "You have to mention atleast one status as closing status.";
                responseHelper.Data = editMasterStatusVM;
                return BadRequest(responseHelper);
            }
            // Same rule for the default flag: a stored default record cannot be un-defaulted by an
            // edit.
            if (x.IsDefault == true && !editMasterStatusVM.IsDefault)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "You have to mention atleast one status as default status.";
                responseHelper.Data = editMasterStatusVM;
                return BadRequest(responseHelper);
            }
            // Only the user holding the edit lock (EditingBy) or a forced edit may modify. A
            // refused edit still returns HTTP 200, so clients must check Message to tell it apart
            // from success.
            if (x?.EditingBy == GetUserIdFromAccessToken() || editMasterStatusVM.IsForceEdit == true)
            {
                await _masterStatusService.Modify(editMasterStatusVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterStatusVM;
                return Ok(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterStatusVM;
            return Ok(responseHelper);
        }

        [HttpPut("{id},{isActive}"), ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Returns 200 whatever the service does with the id; no existence check is made here.
            await _masterStatusService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}"), ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result has three states: null means not found (204), false means the record is
            // still active (400), true means deleted (200).
            bool? isdeleted = await _masterStatusService.Delete(id);
            if (isdeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (isdeleted == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
