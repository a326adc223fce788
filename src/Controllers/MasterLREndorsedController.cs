using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Controllers;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs the TokenVerify filter before its body, so each one needs a valid token.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterLREndorsedController : BaseController<IMasterLREndorsedService>
    {
        IMasterLREndorsedService _masterLREndorsedService;
        global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterLREndorsedController(IMasterLREndorsedService masterLREndorsedService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterLREndorsedService = masterLREndorsedService;
            _tokenService = tokenService;
            // Settings are read once per controller instance, when it is constructed.
            _appSettings = appSettings.Value;
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("getalls")]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterLREndorsedService.GetAllData();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("{id}")]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an editable read passes the caller's id; the EditingBy check in Edit and
            // CancelEditing work against that same user id. A null editable acts like false.
            if (editable == true)
            {
                responseHelper.Data = await _masterLREndorsedService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterLREndorsedService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the ResponseHelper values set above never reach the
                // client.
                return NoContent();
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                return Ok(responseHelper);
            }
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("cancelEditing/{id}")]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Needs a user id in the token, since .Value throws InvalidOperationException when it
            // is null.
            await _masterLREndorsedService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpGet("GetAllByPagination")]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = new PaginationResult<ViewMasterLREndorsedVM>();
            // Roles other than the configured admin text get results filtered by their own user
            // id; the comparison is an exact, case-sensitive string match.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterLREndorsedService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _masterLREndorsedService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpPost]
        public async Task<IActionResult> Add(CreateMasterLREndorsedVM masterLREndorsedVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted records block a name, so an inactive record with the same
            // name allows a new one.
            if (await _masterLREndorsedService.Exists(x => x.Name == masterLREndorsedVM.Name
                                                        && x.IsDelete == false
                                                        && x.IsActive == true))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterLREndorsedVM;
                return Conflict(responseHelper);
            }

            // Create stages the record with the caller as its author, and Save then persists it.
            await _masterLREndorsedService.Create(masterLREndorsedVM, GetUserIdFromAccessToken());
            await _masterLREndorsedService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = masterLREndorsedVM;
            return Ok(responseHelper);
        }


        [ServiceFilter(typeof(TokenVerify))]
        [HttpPut]
        public async Task<IActionResult> Edit(EditMasterLREndorsedVM masterLREndorsedVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike Add, any non-deleted record counts here, active or not, and the record being
            // edited is excluded by Id.
            if (await _masterLREndorsedService.Exists(x => x.Name == masterLREndorsedVM.Name
                                                        && x.Id != masterLREndorsedVM.Id
                                                        && x.IsDelete == false))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterLREndorsedVM;
                return Conflict(responseHelper);
            }

            var data = await _masterLREndorsedService.GetDataById(masterLREndorsedVM.Id);
            // The edit goes through only if the caller holds the record's editing lock or sends
            // IsForceEdit; a missing record without IsForceEdit counts as locked by someone else.
            if ((data != null && data.EditingBy == GetUserIdFromAccessToken()) || masterLREndorsedVM.IsForceEdit == true)
            {
                await _masterLREndorsedService.Modify(masterLREndorsedVM, GetUserIdFromAccessToken());

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterLREndorsedVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still answers 200, so clients must read Message to tell it apart
                // from success.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = masterLREndorsedVM;
                return Ok(responseHelper);
            }
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpPut("{id},{isActive}")]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterLREndorsedService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [ServiceFilter(typeof(TokenVerify))]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterLREndorsedService.Delete(id);
            // Delete returns a tri-state: null means no such record, false means the record is
            // still active, true means it was deleted.
            if (data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (data == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
