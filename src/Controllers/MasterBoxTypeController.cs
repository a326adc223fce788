/*
 * Serves the HTTP endpoints for master box types under api/MasterBoxType. Each action is guarded
 * by the TokenVerify filter and forwards its work to IMasterBoxTypeService. It then wraps the
 * outcome in a ResponseHelper body with a status and message. Reads, creation, editing, status
 * toggling and deletion all go through that one injected service. Editing relies on a per-record
 * editor id: a record opened with editable=true or released through cancelEditing carries the
 * caller's user id, and Edit compares against it before modifying.
 */
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterBoxTypeController : BaseController<IMasterBoxTypeService>
    {
        /// <summary>
        /// Every action uses this injected service; the base constructor is called with no
        /// arguments, so the controller keeps its own reference.
        /// </summary>
        private IMasterBoxTypeService _masterBoxTypeService;
        private ITokenService _tokenService;

        public MasterBoxTypeController(IMasterBoxTypeService masterBoxTypeService, ITokenService tokenService) : base()
        {
            _masterBoxTypeService = masterBoxTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            // ResponseHelper.Status is only a field in the body; the real HTTP status comes from
            // the returned result, and NoContent sends no body at all.
            ResponseHelper responseHelper = new ResponseHelper();

            var result = await _masterBoxTypeService.GetAllData();
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";

                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A null editable counts as false, so only an explicit true sends the caller's user id
            // from the token to the service's two-argument overload.
            if (editable.HasValue && editable.Value)
                responseHelper.Data = await _masterBoxTypeService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterBoxTypeService.GetDataById(id);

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

        /// <summary>
        /// Sends the caller's user id for the given record; the response echoes the id whatever the
        /// service did.
        /// </summary>
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterBoxTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        /// <summary>
        /// With the controller route prefix this resolves to GET api/MasterBoxType/GetAllBoxType,
        /// and it answers 200 even when the list is empty or null.
        /// </summary>
        [HttpGet]
        [Route("GetAllBoxType")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllBoxType()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _masterBoxTypeService.GetAllBoxTypeList();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterBoxTypeVM masterBoxTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A model that fails validation is rejected before any lookup; the body carries 424
            // while the HTTP response is 400.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            // Duplicates are judged by name among records that are neither deleted nor inactive,
            // so a name held only by an inactive record can be created again.
            if (await _masterBoxTypeService.Exists(x => x.Name == masterBoxTypeVM.Name && x.IsDelete == false && x.IsActive == true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterBoxTypeVM;

                return Conflict(responseHelper);
            }

            // Creation is followed by Save, and the created view model is echoed back.
            await _masterBoxTypeService.Create(masterBoxTypeVM, GetUserIdFromAccessToken());
            await _masterBoxTypeService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = masterBoxTypeVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterBoxTypeVM masterBoxTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this check ignores IsActive and excludes the record itself, so renaming
            // record 3 to a name used only by record 3 passes.
            if (await _masterBoxTypeService.Exists(x => x.Name == masterBoxTypeVM.Name && x.Id != masterBoxTypeVM.Id && x.IsDelete == false))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterBoxTypeVM;

                return Conflict(responseHelper);
            }

            var result = await _masterBoxTypeService.GetDataById(masterBoxTypeVM.Id);
            // Proceeds when the record's editor id matches the caller's or IsForceEdit is true;
            // for example EditingBy 7 with caller 7 edits, while caller 9 without force gets the
            // refusal message.
            if (result?.EditingBy == GetUserIdFromAccessToken() || masterBoxTypeVM.IsForceEdit == true)
            {
                await _masterBoxTypeService.Modify(masterBoxTypeVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterBoxTypeVM;
                return Ok(responseHelper);
            }
            else
            {
                // The refusal is still an HTTP 200, so callers must read the message to tell it
                // from success.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = masterBoxTypeVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values come from the path, e.g. PUT api/MasterBoxType/5,false sets record 5
        /// inactive.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterBoxTypeService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service returns a nullable bool: null gives 204, false gives 400 because the
            // record is active, and true gives 200.
            var deletedStatus = await _masterBoxTypeService.Delete(id);

            if (deletedStatus == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";

                return NoContent();
            }
            else if (deletedStatus == false)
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
