/*
 * Exposes the complaint document type records over HTTP, with every action guarded by the
 * TokenVerify filter. Each action forwards to the injected service and wraps the outcome in a
 * ResponseHelper whose Status and Message mirror the HTTP result. Editing follows a handshake.
 * GetById with editable=true passes the caller's token user id to the service, and Edit then
 * proceeds only when the stored EditingBy matches that id or the client forces it. CancelEditing
 * passes the same id back to the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterComplaintDocumentTypeController : BaseController<IMasterComplaintDocumentTypeService>
    {
        /// <summary>
        /// Kept alongside the base controller's generic service type; every action below calls the
        /// service through this field.
        /// </summary>
        private IMasterComplaintDocumentTypeService _masterComplaintDocumentTypeService;
        /// <summary>
        /// Assigned in the constructor but not read by any action here; caller ids come from
        /// GetUserIdFromAccessToken instead.
        /// </summary>
        private ITokenService _tokenService;

        public MasterComplaintDocumentTypeController(IMasterComplaintDocumentTypeService masterComplaintDocumentTypeService, ITokenService tokenService)
        {
            _masterComplaintDocumentTypeService = masterComplaintDocumentTypeService;
            _tokenService = tokenService;
        }

        [HttpGet]
        [Route("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            var result = await _masterComplaintDocumentTypeService.GetAllData();
            // Only a null result yields 204. An empty collection is not null, so it returns 200
            // with an empty Data.
            if (result == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "Data not found";
                // NoContent sends no body, so the helper values set above never reach the client.
                return NoContent();
            }
            else
            {
                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Get Data Successfully";
                _responseHelper.Data = result;
            }
            return Ok(_responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // A null or omitted editable counts as false, because only an explicit true selects
            // the overload that also receives the caller's id.
            if (editable == true)
                _responseHelper.Data = await _masterComplaintDocumentTypeService.GetDataById(id, GetUserIdFromAccessToken());
            else
                _responseHelper.Data = await _masterComplaintDocumentTypeService.GetDataById(id);

            if (_responseHelper.Data == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "Data not found";
                return NoContent();
            }
            else
            {
                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Get Data Successfully";
            }
            return Ok(_responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // .Value throws InvalidOperationException when the token yields no user id, so the
            // service is never called in that case.
            await _masterComplaintDocumentTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Success";
            // The reply echoes the id so the client can match it to the record it released.
            _responseHelper.Data = id;
            return Ok(_responseHelper);
        }

        [HttpGet]
        [Route("GetAllComplaintDocumentType")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllComplaintDocumentType()
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // No null check, so this endpoint always answers 200 with whatever list the service
            // returns.
            List<SelectionDataVM> SDV = await _masterComplaintDocumentTypeService.GetAllComplaintDocumentTypeList();
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = SDV;
            return Ok(_responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> Add(CreateMasterComplaintDocumentTypeVM masterComplaintDocumentTypeVM)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400, so clients reading the body
                // see a different code than the transport.
                _responseHelper.Status = StatusCodes.Status424FailedDependency;
                _responseHelper.Message = "Failed request";
                return BadRequest(_responseHelper);
            }
            // The duplicate check counts only records that are not deleted and are active. An
            // inactive record named "Invoice" therefore does not block adding another "Invoice".
            if (await _masterComplaintDocumentTypeService.Exists(x => x.Name == masterComplaintDocumentTypeVM.Name && !x.IsDelete && x.IsActive == true))
            {
                _responseHelper.Status = StatusCodes.Status409Conflict;
                _responseHelper.Message = "Data already exist";
                _responseHelper.Data = masterComplaintDocumentTypeVM;
                return Conflict(_responseHelper);
            }
            // Create receives the caller's id, and Save is awaited before success is reported, so
            // both finish before the reply.
            await _masterComplaintDocumentTypeService.Create(masterComplaintDocumentTypeVM, GetUserIdFromAccessToken());
            await _masterComplaintDocumentTypeService.Save();
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Record successfully created";
            _responseHelper.Data = masterComplaintDocumentTypeVM;
            return Ok(_responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> Edit(EditMasterComplaintDocumentTypeVM masterComplaintDocumentTypeVM)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // Unlike Add, this check ignores IsActive and excludes the record's own Id. If record
            // 5 is renamed to "Invoice" while inactive record 7 already has that name, the result
            // is 409.
            if (await _masterComplaintDocumentTypeService.Exists(x => x.Name == masterComplaintDocumentTypeVM.Name && x.Id != masterComplaintDocumentTypeVM.Id && !x.IsDelete))
            {
                _responseHelper.Status = StatusCodes.Status409Conflict;
                _responseHelper.Message = "Data already exist";
                _responseHelper.Data = masterComplaintDocumentTypeVM;
                return Conflict(_responseHelper);
            }
            var data = await _masterComplaintDocumentTypeService.GetDataById(masterComplaintDocumentTypeVM.Id);
            // The caller passes when the stored record exists and its EditingBy equals the
            // caller's id. IsForceEdit=true bypasses both tests, even when GetDataById returned
            // null.
            if ((data != null && data.EditingBy == GetUserIdFromAccessToken()) || masterComplaintDocumentTypeVM.IsForceEdit == true)
            {
                await _masterComplaintDocumentTypeService.Modify(masterComplaintDocumentTypeVM, GetUserIdFromAccessToken());
                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Record successfully edited";
                _responseHelper.Data = masterComplaintDocumentTypeVM;
                return Ok(_responseHelper);
            }
            else
            {
                // A lock clash is reported as HTTP 200, so clients must inspect Message to tell it
                // apart from a successful edit.
                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                _responseHelper.Data = masterComplaintDocumentTypeVM;
                return Ok(_responseHelper);
            }
        }

        /// <summary>
        /// Both values come from the path, as in PUT api/MasterComplaintDocumentType/5,false. The
        /// action replies 200 "Success" without checking the service outcome.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            await _masterComplaintDocumentTypeService.ToogleStatus(id, isActive);
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Success";
            return Ok(_responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // The service returns a nullable bool with three meanings: null means no such record
            // (204), false means the record is still active and was refused (400), and true means
            // it was deleted (200).
            var isDeleted = await _masterComplaintDocumentTypeService.Delete(id);
            if (isDeleted == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (!(bool)isDeleted)
            {
                _responseHelper.Status = StatusCodes.Status400BadRequest;
                _responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(_responseHelper);
            }
            else
            {
                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Record successfully deleted";
                return Ok(_responseHelper);
            }
        }
    }
}
