/*
 * Exposes HTTP endpoints for customer category records, each guarded by the TokenVerify service
 * filter and delegating the data work to the injected IMasterCustomerCategoryService. Every action
 * fills a ResponseHelper with a status, message and payload and returns it inside the matching
 * ActionResult. Editing follows a claim flow: GetById with editable=true passes the caller's user
 * id to the service, CancelEditing passes it back with the record id, and Edit proceeds only when
 * the stored EditingBy matches the caller or the request forces the edit. Duplicate checks on Code
 * and Type run before create and modify.
 */
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCustomerCategoryController : BaseController<IMasterCustomerCategoryService>
    {
        private IMasterCustomerCategoryService _masterCustomerCategoryService;
        private ITokenService _tokenService;

        /// <summary>
        /// Both dependencies arrive through constructor injection; every action in this controller
        /// goes through the category service field.
        /// </summary>
        public MasterCustomerCategoryController(IMasterCustomerCategoryService masterCustomerCategoryService, ITokenService tokenService)
        {
            _masterCustomerCategoryService = masterCustomerCategoryService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _masterCustomerCategoryService.GetAllData();

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Because editable is nullable, only an explicit true selects the overload that also
            // receives the caller's user id; false, null or an omitted query value use the plain
            // lookup.
            if (editable == true)
            {
                responseHelper.Data = await _masterCustomerCategoryService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterCustomerCategoryService.GetDataById(id);
            }

            // A null result from the service becomes a 204 through NoContent(), so the client
            // receives no body in that case.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";

                return NoContent();
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";

                return Ok(responseHelper);
            }
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // GetUserIdFromAccessToken returns a nullable id here, and .Value throws
            // InvalidOperationException when it has no value.
            await _masterCustomerCategoryService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            // The payload is just the id that was passed in.
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCustomerCategoryVM createMasterCustomerCategoryVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Validation failures from model binding stop the request before any service call.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            // The duplicate rule counts only records that are not deleted and are active. For
            // example, if an active, undeleted record already has Code "A" and Type 1, posting
            // Code "A" with Type 1 returns 409, while a match whose only copy is inactive does not
            // block creation.
            if (await _masterCustomerCategoryService.Exists(x => x.Code == createMasterCustomerCategoryVM.Code && x.Type == createMasterCustomerCategoryVM.Type && !x.IsDelete && x.IsActive == true))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterCustomerCategoryVM;

                return Conflict(responseHelper);
            }
            else
            {
                // Create receives the caller's user id, which may be null, and Save is awaited
                // only after Create has finished.
                await _masterCustomerCategoryService.Create(createMasterCustomerCategoryVM, GetUserIdFromAccessToken());

                await _masterCustomerCategoryService.Save();

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterCustomerCategoryVM;

                return Ok(responseHelper);
            }
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCustomerCategoryVM editMasterCustomerCategoryVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // This check excludes the record's own Id and ignores IsActive. For example, editing
            // Id 5 to Code "A", Type 1 conflicts if undeleted Id 7 has the same pair, even when Id
            // 7 is inactive, but Id 5 matching itself does not.
            if (await _masterCustomerCategoryService.Exists(x => x.Code == editMasterCustomerCategoryVM.Code && x.Type == editMasterCustomerCategoryVM.Type && x.Id != editMasterCustomerCategoryVM.Id && !x.IsDelete) == true)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterCustomerCategoryVM;

                return Conflict(responseHelper);
            }
            else
            {
                // The record is read without a user id, so only its stored EditingBy value matters
                // for the permission check below.
                var isEditable = await _masterCustomerCategoryService.GetDataById(editMasterCustomerCategoryVM.Id);

                // Editing goes ahead if the current user holds the record, for example when
                // EditingBy is 12 and the token yields 12, or if IsForceEdit is true. A forced
                // edit calls Modify even when the lookup returned null.
                if ((isEditable != null && isEditable.EditingBy == GetUserIdFromAccessToken()) || editMasterCustomerCategoryVM.IsForceEdit == true)
                {
                    await _masterCustomerCategoryService.Modify(editMasterCustomerCategoryVM, GetUserIdFromAccessToken());

                    responseHelper.Status = StatusCodes.Status200OK;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterCustomerCategoryVM;

                    return Ok(responseHelper);
                }
                else
                {
                    // The refusal still carries status 200, so callers can tell it apart from a
                    // success only by the Message text.
                    responseHelper.Status = StatusCodes.Status200OK;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterCustomerCategoryVM;

                    return Ok(responseHelper);
                }
            }
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The route binds both values from one segment, for example PUT
            // api/MasterCustomerCategory/5,false, and isActive is passed to the service unchanged.
            await _masterCustomerCategoryService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The service returns a nullable bool. Null maps to 204, false maps to 400 with the
            // active-record message, and true falls through to the default 200 branch.
            switch (await _masterCustomerCategoryService.Delete(id))
            {
                case null:
                    responseHelper.Status = StatusCodes.Status204NoContent;
                    responseHelper.Message = "No Content";

                    return NoContent();
                case false:
                    responseHelper.Status = StatusCodes.Status400BadRequest;
                    responseHelper.Message = "Active record cannot be deleted";

                    return BadRequest(responseHelper);
                default:
                    responseHelper.Status = StatusCodes.Status200OK;
                    responseHelper.Message = "Record successfully deleted";

                    return Ok(responseHelper);
            }
        }
    }
}
