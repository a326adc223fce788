using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Contract.Common;
using Contracts.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterPriorityController : BaseController<IMasterPriorityService>
    {
        private IMasterPriorityService _masterPriorityService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterPriorityController(IMasterPriorityService masterPriorityService, ITokenService
            tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterPriorityService = masterPriorityService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// ServiceFilter resolves TokenVerify from the DI container, so that filter must be
        /// registered or every endpoint here fails at request time.
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterPriorityVM> masterPriorityVMs =  await _masterPriorityService.GetAllData();
            responseHelper.Status =  200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterPriorityVMs;
            return Ok(responseHelper);


        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The caller's user id is passed only when editable is true; null or false takes the
            // plain lookup.
            if (editable != null && editable == true)
            {
                responseHelper.Data = await _masterPriorityService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterPriorityService.GetDataById(id);
            }
            // NoContent sends an empty 204 body, so the Status and Message set here never reach
            // the caller.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterPriorityService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var masterPriorityVMs = new PaginationResult<ViewMasterPriorityVM>();
            // The role match is an exact, case-sensitive string comparison. Any other role sees
            // only the rows filtered by its own user id, while admins see every row.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                masterPriorityVMs = await _masterPriorityService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());

            }
            else
            {
                masterPriorityVMs = await _masterPriorityService.GetAllDataByPagination(PageNumber, PageSize);

            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterPriorityVMs;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterPriorityVM createMasterPriorityVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // Only active, non-deleted rows with the same Priority and Name count as
                // duplicates, so an inactive twin does not block Add.
                if (await _masterPriorityService.Exists(x => x.Priority == createMasterPriorityVM.Priority &&
                x.Name == createMasterPriorityVM.Name && x.IsDelete == false && x.IsActive == true))
                {
                    //409 conflict
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterPriorityVM;
                    return Conflict(responseHelper);
                }
                await _masterPriorityService.Create(createMasterPriorityVM, GetUserIdFromAccessToken());
                // Create alone is not followed by a response until Save has run, so a failing Save
                // surfaces before the success reply.
                await _masterPriorityService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterPriorityVM;
                return Ok(responseHelper);
            }
            else
            {
                // The body carries 424 while the HTTP status is 400.
                responseHelper.Status = 424; // Failed Request
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterPriorityVM editMasterPriorityVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike Add, this check ignores IsActive, so an inactive non-deleted row with the
            // same Priority and Name blocks the edit. The record's own Id is excluded.
            if (await _masterPriorityService.Exists(x => x.Priority == editMasterPriorityVM.Priority &&
                x.Name == editMasterPriorityVM.Name && x.Id != editMasterPriorityVM.Id && x.IsDelete == false))
            {
                //409 conflict
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterPriorityVM;
                return Conflict(responseHelper);
            }
            var editingDetail = await _masterPriorityService.GetDataById(editMasterPriorityVM.Id);

            // && binds tighter than ||, so IsForceEdit set to true lets Modify run even when no
            // record is found or another user's id is in EditingBy.
            if (editingDetail != null && editingDetail.EditingBy == GetUserIdFromAccessToken() || editMasterPriorityVM.IsForceEdit ==
               true)
            {
                await _masterPriorityService.Modify(editMasterPriorityVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterPriorityVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200 and echoes the input, so callers can only
                // tell refusal from success by the Message text.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterPriorityVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values share one path segment split by a comma, for example PUT
        /// api/MasterPriority/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterPriorityService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A null result means not found and gives 204, false means the record is active and
            // gives 400, and true means deleted.
            var response = await _masterPriorityService.Delete(id);

            if (response == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (!response.Value)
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
