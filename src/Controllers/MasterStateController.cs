using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq.Expressions;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action here requires the TokenVerify filter, and several of them read the caller's
    /// user id or role from the access token.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterStateController : BaseController<IMasterStateService>
    {
        private IMasterStateService _masterStateService;
        private global::Contracts.Common.ITokenService _tokenService;

        private readonly AppSettings _appSettings;
        public MasterStateController(IMasterStateService masterStateService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterStateService = masterStateService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        /// <response code="200">Success, Get all data</response>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterStateVM> data = await _masterStateService.GetAllData();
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

            // A null or false editable both take the read-only path. Only an editable request
            // passes the caller's user id to the service.
            if (editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterStateService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterStateService.GetDataById(id, null);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                return NoContent();
            }

            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Get Data Successfully";
                return Ok(responseHelper);
            }
        }
        [HttpGet]
        [Route("GetByCountryId")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByCountryId([FromQuery] int countryId)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // GetDataByCountryId is synchronous. Task.FromResult only wraps its finished result,
            // so the await never yields.
            List<SelectionDataVM> data = await Task.FromResult(_masterStateService.GetDataByCountryId(countryId));

            if (data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = data;
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // .Value throws InvalidOperationException when the token yields no user id, so this
            // action needs a token that carries one.
            int userId = GetUserIdFromAccessToken().Value;
            await _masterStateService.CancelEditingById(id, userId);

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

            PaginationResult<ViewMasterStateVM> result = new PaginationResult<ViewMasterStateVM>();
            // The role string must equal AdminRoleText exactly, since this is an ordinal,
            // case-sensitive comparison. Any other role gets a page limited to its own user id.
            // Admins pass null and get the unfiltered list.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                result = await _masterStateService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                result = await _masterStateService.GetAllDataByPagination(PageNumber, PageSize, null);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterStateVM createMasterStateVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // With [ApiController], an invalid model is normally rejected with HTTP 400 before
            // this action runs. This branch runs only if that automatic response is turned off.
            // The HTTP status is still 400, and 424 appears only in the body.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // An empty or null SapCode skips the uniqueness check. On create, the SapCode check
            // counts every row, deleted or inactive included.
            if (!string.IsNullOrEmpty(createMasterStateVM.SapCode))
            {
                bool existData = await _masterStateService.Exists(x => x.SapCode == createMasterStateVM.SapCode);
                if (existData)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Sap Code already exist";
                    responseHelper.Data = createMasterStateVM;
                    return Conflict(responseHelper);
                }
            }

            // A name must be unique within one country, counting only active rows that are not
            // deleted. A name held only by an inactive or deleted row may be created again.
            bool isDataExist = await _masterStateService.Exists(x => x.Name == createMasterStateVM.Name && x.MasterCountryId == createMasterStateVM.MasterCountryId && !x.IsDelete && x.IsActive == true);

            if (isDataExist == true)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterStateVM;
                return Conflict(responseHelper);
            }

            await _masterStateService.Create(createMasterStateVM, GetUserIdFromAccessToken());
            await _masterStateService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterStateVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterStateVM editMasterStateVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!string.IsNullOrEmpty(editMasterStateVM.SapCode))
            {
                // The row being edited is excluded by Id, so keeping its own SapCode is not a
                // conflict. Deleted rows are ignored, and inactive rows still count.
                bool existData = await _masterStateService.Exists(x => x.SapCode == editMasterStateVM.SapCode && x.Id != editMasterStateVM.Id && !x.IsDelete);
                if (existData)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Sap Code already exist";
                    responseHelper.Data = editMasterStateVM;
                    return Conflict(responseHelper);
                }
            }

            // Unlike on create, inactive rows count here. Renaming to the name of an inactive
            // state in the same country is a conflict.
            bool isDataExist = await _masterStateService.Exists(x => x.Name == editMasterStateVM.Name && x.MasterCountryId == editMasterStateVM.MasterCountryId && x.Id != editMasterStateVM.Id && !x.IsDelete);

            if (isDataExist == true)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterStateVM;
                return Conflict(responseHelper);
            }
            var dataById = await _masterStateService.GetDataById(editMasterStateVM.Id, null);

            // The edit goes through only when the caller is the row's EditingBy user, or when
            // IsForceEdit is set. A missing row without force falls through to the refusal below.
            if ((dataById != null && dataById.EditingBy == GetUserIdFromAccessToken()) || editMasterStateVM.IsForceEdit == true)
            {
                await _masterStateService.Modify(editMasterStateVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterStateVM;
                return Ok(responseHelper);
            }

            // A refused edit still returns HTTP 200, so clients must tell success from refusal by
            // the Message.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterStateVM;

            return Ok(responseHelper);
        }

        /// <summary>
        /// The id and flag share one path segment, as in PUT api/MasterState/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterStateService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var response = await _masterStateService.Delete(id);
            // The service's three-state result maps as follows: null gives 204, false gives 400
            // with the active-record message, and true gives 200.
            if (response == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (response == false)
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
