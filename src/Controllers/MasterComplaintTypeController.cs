/*
 * Serves HTTP endpoints for complaint type records: list, fetch, create, edit, cancel editing,
 * toggle active status and delete. Every action runs the TokenVerify service filter, calls the
 * injected service and wraps the outcome in a ResponseHelper with a status and message. Editing
 * follows an order: GetById with editable set passes the caller's user id to the service, and Edit
 * later accepts changes only when the record's EditingBy matches that caller, unless forced.
 */
#region
using Contract.Common;
using System.Linq.Expressions;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;


#endregion

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Routes resolve to api/MasterComplaintType; the base controller is built with no arguments,
    /// so the service is kept in this class's own field.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterComplaintTypeController : BaseController<IMasterComplaintTypeService>
    {
        private IMasterComplaintTypeService _masterComplaintTypeService;

        private global::Contracts.Common.ITokenService _tokenService;

        public MasterComplaintTypeController(
            IMasterComplaintTypeService masterComplaintTypeService,
            global::Contracts.Common.ITokenService tokenService) : base()
        {
            _masterComplaintTypeService = masterComplaintTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var data = await _masterComplaintTypeService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }


        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A null editable flag counts as false, so plain reads never pass a user id.
            if (editable ?? false)
            {
                // The caller's id comes from the access token and goes to the service so the
                // record can be tied to this user, which Edit later checks through EditingBy.
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterComplaintTypeService.GetDataById(id, userId);

            }
            else
            {
                responseHelper.Data = await _masterComplaintTypeService.GetDataById(id);

            }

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

            // The cast throws if the token yields no user id, so this endpoint needs a token that
            // carries one.
            await _masterComplaintTypeService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);

        }



        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterComplaintTypeVM createMasterComplaintTypeVM)
        {

            // Failed model binding returns HTTP 400, while the body's own status reads 424.
            if (!ModelState.IsValid)
            {
                var baseMessage = new ResponseHelper();
                baseMessage.Status = 424;
                baseMessage.Message = "Failed request";

                return BadRequest(baseMessage);
            }

            // Only active, non-deleted records with the same Type count as duplicates, so an
            // inactive or deleted record of that type does not block creation.
            var validationError = await _masterComplaintTypeService.Exists(x => x.Type == createMasterComplaintTypeVM.Type && !x.IsDelete && x.IsActive == true);
            if (validationError)
            {
                ResponseHelper responseHelper = new ResponseHelper();

                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterComplaintTypeVM;

                return Conflict(responseHelper);
            }

            // Create stages the record and Save then persists it; skipping Save would leave
            // nothing stored by this action.
            await _masterComplaintTypeService.Create(createMasterComplaintTypeVM, GetUserIdFromAccessToken());
            await _masterComplaintTypeService.Save();

            ResponseHelper responseHelperSuccess = new ResponseHelper();

            responseHelperSuccess.Status = 200;
            responseHelperSuccess.Message = "Record successfully created";
            responseHelperSuccess.Data = createMasterComplaintTypeVM;

            return Ok(responseHelperSuccess);


        }


        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterComplaintTypeVM editMasterComplaintTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();



            // Unlike Add, this check ignores IsActive and excludes the edited record by Id.
            // Example: renaming record 3 to a Type held by inactive record 8 is still refused.
            var validationError = await _masterComplaintTypeService.Exists(
                x => x.Type == editMasterComplaintTypeVM.Type && x.Id != editMasterComplaintTypeVM.Id && !x.IsDelete);

            if (validationError)
            {

                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterComplaintTypeVM;

                return Conflict(responseHelper);

            }

            var existingData = await _masterComplaintTypeService.GetDataById(editMasterComplaintTypeVM.Id);

            // Changes are applied when the caller holds the edit lock or IsForceEdit is true.
            // Example: EditingBy 7, caller 5, no force flag gives the refusal below; with the
            // force flag the change goes through even if the record was not found.
            if ((existingData != null && existingData.EditingBy == GetUserIdFromAccessToken()) || (editMasterComplaintTypeVM.IsForceEdit ?? false))
            {
                await _masterComplaintTypeService.Modify(editMasterComplaintTypeVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterComplaintTypeVM;

                return Ok(responseHelper);
            }

            // A refused edit still returns HTTP 200, so clients must read the message to tell it
            // apart from success.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterComplaintTypeVM;

            return Ok(responseHelper);

        }


        /// <summary>
        /// Both values share one path segment, for example PUT api/MasterComplaintType/12,false.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterComplaintTypeService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }


        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The result is a nullable bool: null means no matching record and gives 204, false
            // means the record is still active and gives 400, and true gives 200.
            var message = await _masterComplaintTypeService.Delete(id);

            if (message == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";

                return NoContent();

            }

            if (!(bool)message)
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
