using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action uses ServiceFilter(TokenVerify), so TokenVerify must be registered in
    /// dependency injection or the requests fail.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterTransporterTermsController : BaseController<IMasterTransporterTermsService>
    {
        private IMasterTransporterTermsService _masterTransporterTermsService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterTransporterTermsController(IMasterTransporterTermsService masterTransporterTermsService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterTransporterTermsService = masterTransporterTermsService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();

            var masterTransporterTermData = await _masterTransporterTermsService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterTransporterTermData;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // Only when editable is true does the service receive the caller's id, which is the
            // same id CancelEditing later passes for this record.
            if (editable == true)
            {
                int? currentUserId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterTransporterTermsService.GetDataById(id, currentUserId);
            }
            else
            {
                responseHelper.Data = await _masterTransporterTermsService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // A 204 response carries no body, so the status and message set just above are not
                // sent.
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
            var responseHelper = new ResponseHelper();
            // Value throws InvalidOperationException when the token yields no user id.
            await _masterTransporterTermsService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterTransporterTermsVM> masterTransporterTermData = new PaginationResult<ViewMasterTransporterTermsVM>();
            // An exact string match against the configured admin role text selects the unfiltered
            // list. Every other role gets only results scoped to its own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                masterTransporterTermData = await _masterTransporterTermsService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                masterTransporterTermData = await _masterTransporterTermsService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterTransporterTermData;
            return Ok(responseHelper);
        }

        [HttpPost("Add")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterTransporterTermsVM createMasterTransporterTermsVM)
        {

            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // A non-empty SAP code is compared against every record, including deleted and
            // inactive ones.
            if (!string.IsNullOrEmpty(createMasterTransporterTermsVM.SapCode)
                    && await _masterTransporterTermsService.Exists(x => x.SapCode == createMasterTransporterTermsVM.SapCode))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Sap Code already exist";
                responseHelper.Data = createMasterTransporterTermsVM;
                return Conflict(responseHelper);
            }

            // A term conflicts only with records that are both active and not deleted.
            if (await _masterTransporterTermsService.Exists(x => x.Term == createMasterTransporterTermsVM.Term && !x.IsDelete && x.IsActive))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterTransporterTermsVM;
                return Conflict(responseHelper);
            }
            // Create only stages the record, and Save persists it. The conflict checks above run
            // before either call.
            await _masterTransporterTermsService.Create(createMasterTransporterTermsVM, GetUserIdFromAccessToken());
            await _masterTransporterTermsService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterTransporterTermsVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterTransporterTermsVM editMasterTransporterTermsVM)
        {
            var responseHelper = new ResponseHelper();
            // The SAP code check skips this record and deleted records. An empty or null code is
            // never checked.
            if (!string.IsNullOrEmpty(editMasterTransporterTermsVM.SapCode)
                    && await _masterTransporterTermsService.Exists(x => x.SapCode == editMasterTransporterTermsVM.SapCode && x.Id != editMasterTransporterTermsVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Sap Code already exist";
                responseHelper.Data = editMasterTransporterTermsVM;
                return Conflict(responseHelper);
            }
            // The term must be unique among non-deleted records other than this one. Inactive
            // records still count, which is stricter than the rule in Add.
            if (await _masterTransporterTermsService.Exists(x => x.Term == editMasterTransporterTermsVM.Term && x.Id != editMasterTransporterTermsVM.Id
                   && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterTransporterTermsVM;
                return Conflict(responseHelper);
            }
            var masterTransporterTermDataObj = await _masterTransporterTermsService.GetDataById(editMasterTransporterTermsVM.Id);

            // Only the holder of the editing lock may save, meaning a record whose EditingBy
            // matches the caller's token user id. IsForceEdit bypasses that check, and also
            // applies when the record lookup returned null.
            if ((masterTransporterTermDataObj != null && masterTransporterTermDataObj.EditingBy == GetUserIdFromAccessToken()) || (editMasterTransporterTermsVM.IsForceEdit == true))
            {
                await _masterTransporterTermsService.Modify(editMasterTransporterTermsVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterTransporterTermsVM;
                return Ok(responseHelper);
            }


            // A refused edit still returns HTTP 200, so clients must check Message to tell it
            // apart from a successful save.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterTransporterTermsVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values come from one path segment, for example PUT
        /// api/MasterTransporterTerms/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterTransporterTermsService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            // Delete returns a tri-state result. Null means no record, false means the record is
            // still active and was refused, and true means it was deleted.
            var deletedData = await _masterTransporterTermsService.Delete(id);

            if (deletedData == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                // A 204 response carries no body, so responseHelper's status and message never
                // reach the client.
                return NoContent();
            }
            else if (deletedData == false)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
