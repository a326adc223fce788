using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using Common.Helper;
using PeldaTec.WebApi.Exceptions;
using System;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{

    /// <summary>
    /// Every action runs the TokenVerify filter first; the caller's user id and role come from the
    /// BaseController token helpers.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterXMLParametersController : BaseController<IMasterXMLParametersService>
    {
        private IMasterXMLParametersService _masterXMLParametersService;
        private ITokenService _tokenService;
        private readonly AppSettings? _appSettings;
        public MasterXMLParametersController(IMasterXMLParametersService masterXMLParametersService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterXMLParametersService = masterXMLParametersService;
            _tokenService = tokenService;
            // Options are read once at construction; AdminRoleText from here decides how
            // pagination is scoped.
            _appSettings = appSettings.Value;
        }
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var value = await _masterXMLParametersService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = value;
            return Ok(responseHelper);
        }
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an explicit editable=true passes the caller's user id to the service; null and
            // false both take the plain lookup.
            if (editable.HasValue && editable.Value == true)
                responseHelper.Data = await _masterXMLParametersService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterXMLParametersService.GetDataById(id);
            // A missing record answers 204 with an empty body.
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
        [HttpGet]
        [Route("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Needs a user id from the token: .Value throws when the helper returns none.
            await _masterXMLParametersService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            global::Entities.ViewModel.PaginationResult<ViewMasterXMLParametersVM> data = new global::Entities.ViewModel.PaginationResult<ViewMasterXMLParametersVM>();
            // The role is compared by exact, case-sensitive string equality. Non-admin requests
            // pass the caller's user id to the service, and admin requests pass none.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                data = await _masterXMLParametersService.GetAllDataByPagination(PageNumber, PageSize, userId: GetUserIdFromAccessToken());
            else
                data = await _masterXMLParametersService.GetAllDataByPagination(PageNumber, PageSize);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> Add(CreateMasterXMLParametersVM createMasterXMLParametersVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Invalid input stops here, before Create or Save; the HTTP status is 400 while the
            // body reports 424.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusResponse.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            await _masterXMLParametersService.Create(createMasterXMLParametersVM, GetUserIdFromAccessToken());

            // Create is followed by an explicit Save, and the response waits for both to finish.
            // Edit calls only Modify.
            await _masterXMLParametersService.Save();

            responseHelper.Status = StatusResponse.Status200OK;
            responseHelper.Message = "Record successfully created";
            // Echoes the submitted view model, not the stored entity.
            responseHelper.Data = createMasterXMLParametersVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterXMLParametersVM editMasterXMLParametersVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var masterXMLParameters = await _masterXMLParametersService.GetDataById(editMasterXMLParametersVM.Id);

            // Allowed when the record is held by the caller (EditingBy equals their id), or when
            // IsForceEdit is true. IsForceEdit skips both that check and the existence check.
            if ((masterXMLParameters != null && masterXMLParameters.EditingBy == GetUserIdFromAccessToken()) || editMasterXMLParametersVM.IsForceEdit == true)
            {
                await _masterXMLParametersService.Modify(editMasterXMLParametersVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusResponse.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterXMLParametersVM;
                return Ok(responseHelper);
            }
            // A refused edit still returns HTTP 200; only the message tells callers it was not
            // applied.
            responseHelper.Status = StatusResponse.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterXMLParametersVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values sit in one path segment, e.g. PUT api/MasterXMLParameters/5,false.
        /// </summary>
        [HttpPut]
        [Route("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterXMLParametersService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusResponse.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        [HttpDelete]
        [Route("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _masterXMLParametersService.Delete(id);
            // Delete has three outcomes: null means no such record (204), false means it is still
            // active (400), and true means it was removed.
            if (result == null)
            {
                responseHelper.Status = StatusResponse.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (result == false)
            {
                responseHelper.Status = StatusResponse.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = StatusResponse.Status200OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
