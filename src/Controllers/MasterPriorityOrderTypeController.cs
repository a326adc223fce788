/*
 * Exposes HTTP endpoints for priority order type records and hands every read, create, edit,
 * status change and delete to the injected service. Each action builds a ResponseHelper with a
 * status, a message and data, and returns it through the matching ASP.NET Core result. Every
 * action runs the TokenVerify filter first. Edits follow a per-user lock: a record can be changed
 * only by the user stored in its EditingBy, unless the request forces the edit. The base
 * controller's GetUserIdFromAccessToken supplies that user id.
 */
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Routes resolve to api/MasterPriorityOrderType, because the [controller] token drops the
    /// Controller suffix.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterPriorityOrderTypeController : BaseController<IMasterPriorityOrderTypeService>
    {
        private readonly IMasterPriorityOrderTypeService _masterPriorityOrderTypeService;
        private readonly ITokenService _tokenService;

        public MasterPriorityOrderTypeController(IMasterPriorityOrderTypeService masterPriorityOrderTypeService, ITokenService tokenService)
        {
            _masterPriorityOrderTypeService = masterPriorityOrderTypeService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// Always answers 200 with whatever the service returns, including an empty collection.
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var result = await _masterPriorityOrderTypeService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The service is given the caller's user id only when editable is explicitly true; a null
        /// or false editable uses the one-argument overload.
        /// </summary>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterPriorityOrderTypeService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterPriorityOrderTypeService.GetDataById(id);
            }
            // NoContent sends no body, so the status and message set here never reach the client.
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

            // Value throws InvalidOperationException if the token yields no user id, so this
            // action needs an authenticated caller with an id.
            await _masterPriorityOrderTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterPriorityOrderTypeVM createMasterPriorityOrderTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // An invalid model returns HTTP 400, while the body's Status field says 424.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // The duplicate check counts only records that are both active and not deleted. A Type
            // that matches only an inactive or deleted record therefore passes and is created
            // again.
            if (await _masterPriorityOrderTypeService.Exists(x => x.Type == createMasterPriorityOrderTypeVM.Type && x.IsDelete == false && x.IsActive == true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterPriorityOrderTypeVM;
                return Conflict(responseHelper);
            }

            // Create is followed by Save, so the new record is persisted only after both calls
            // finish.
            await _masterPriorityOrderTypeService.Create(createMasterPriorityOrderTypeVM, GetUserIdFromAccessToken());
            await _masterPriorityOrderTypeService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterPriorityOrderTypeVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterPriorityOrderTypeVM editMasterPriorityOrderTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Excluding the record's own Id lets it keep its current Type. Unlike Add, this check
            // does not filter on IsActive, so an inactive record with the same Type also causes a
            // 409.
            if (await _masterPriorityOrderTypeService.Exists(x => x.Type == editMasterPriorityOrderTypeVM.Type && x.Id != editMasterPriorityOrderTypeVM.Id && x.IsDelete == false))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterPriorityOrderTypeVM;
                return Conflict(responseHelper);
            }

            var editingByEntity = await _masterPriorityOrderTypeService.GetDataById(editMasterPriorityOrderTypeVM.Id);

            // The edit proceeds when the stored EditingBy matches the caller's id, or whenever
            // IsForceEdit is true. A forced edit goes ahead even if no record with that Id was
            // found.
            if ((editingByEntity != null && editingByEntity.EditingBy == GetUserIdFromAccessToken()) || editMasterPriorityOrderTypeVM.IsForceEdit == true)
            {
                await _masterPriorityOrderTypeService.Modify(editMasterPriorityOrderTypeVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterPriorityOrderTypeVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200, so clients must read the message to tell
                // success from refusal.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterPriorityOrderTypeVM;
                return Ok(responseHelper);
            }

        }

        /// <summary>
        /// Both values come from a single path segment, as in PUT
        /// api/MasterPriorityOrderType/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterPriorityOrderTypeService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The service result has three states. Null means no record and gives 204. False means
            // the record is still active and gives 400. True means it was deleted and gives 200.
            var isDeleted = await _masterPriorityOrderTypeService.Delete(id);

            if (isDeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (isDeleted == false)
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
