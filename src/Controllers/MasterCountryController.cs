using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs the TokenVerify filter, which ServiceFilter resolves from dependency
    /// injection, so it must be registered there.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCountryController : BaseController<IMasterCountryService>
    {
        IMasterCountryService _masterCountryService;
        global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterCountryController(IMasterCountryService masterCountryService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterCountryService = masterCountryService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            var data = await _masterCountryService.GetAllData();

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = data;

            return Ok(_responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            // A missing or null editable flag is treated as false.
            if (editable != null && editable == true)
            {
                // Only an editable read passes the caller's id; plain reads pass null.
                int? userId = GetUserIdFromAccessToken();
                _responseHelper.Data = await _masterCountryService.GetDataById(id, userId);

            }
            else
            {
                _responseHelper.Data = await _masterCountryService.GetDataById(id, null);
            }

            if (_responseHelper.Data == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "Data not found";
                // NoContent() sends an empty 204, so the helper's status and message set above
                // never reach the client.
                return NoContent();
            }

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            return Ok(_responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // The cast needs a user id in the token; a null id throws InvalidOperationException
            // before the service is called.
            await _masterCountryService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Success";
            _responseHelper.Data = id;
            return Ok(_responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterCountryVM> data = new PaginationResult<ViewMasterCountryVM>();
            // Callers whose role is not the configured admin text pass their own user id; admins
            // pass null.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                data = await _masterCountryService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                data = await _masterCountryService.GetAllDataByPagination(PageNumber, PageSize, null);

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = data;

            return Ok(_responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCountryVM createMasterCountryVM)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400.
                _responseHelper.Status = StatusCodes.Status424FailedDependency;
                _responseHelper.Message = "Failed request";
                return BadRequest(_responseHelper);
            }
            else if (await _masterCountryService.Exists(x => x.Name == createMasterCountryVM.Name && x.IsDelete == false && x.IsActive == true))
            {
                _responseHelper.Status = StatusCodes.Status409Conflict;
                _responseHelper.Message = "Data already exist";
                _responseHelper.Data = createMasterCountryVM;
                return Conflict(_responseHelper);
            }
            else
            {
                // Save must follow Create for the new record to be committed; both use the same
                // service instance.
                await _masterCountryService.Create(createMasterCountryVM, GetUserIdFromAccessToken());
                await _masterCountryService.Save();

                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Record successfully created";
                _responseHelper.Data = createMasterCountryVM;

                return Ok(_responseHelper);
            }
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCountryVM editMasterCountryVM)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive and excludes the record's own Id,
            // so an inactive record's name still blocks a rename.
            if (await _masterCountryService.Exists(x => x.Name == editMasterCountryVM.Name && x.Id != editMasterCountryVM.Id && x.IsDelete == false))
            {
                _responseHelper.Status = StatusCodes.Status409Conflict;
                _responseHelper.Message = "Data already exist";
                _responseHelper.Data = editMasterCountryVM;
                return Conflict(_responseHelper);
            }
            else
            {
                var data = await _masterCountryService.GetDataById(editMasterCountryVM.Id, null);
                // Edits go through only when the caller's id matches the record's EditingBy, or
                // when IsForceEdit is set.
                if (data?.EditingBy == GetUserIdFromAccessToken() || editMasterCountryVM.IsForceEdit == true)
                {
                    await _masterCountryService.Modify(editMasterCountryVM, GetUserIdFromAccessToken());

                    _responseHelper.Status = StatusCodes.Status200OK;
                    _responseHelper.Message = "Record successfully edited";
                    _responseHelper.Data = editMasterCountryVM;
                    return Ok(_responseHelper);
                }
                // A refused edit still returns HTTP 200, so clients must read Message to tell it
                // from a success.
                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                _responseHelper.Data = editMasterCountryVM;
                return Ok(_responseHelper);
            }
        }

        /// <summary>
        /// Both values come from one path segment, for example PUT api/MasterCountry/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            await _masterCountryService.ToogleStatus(id, isActive);

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Success";

            return Ok(_responseHelper);
        }
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            // Delete returns three states: null gives an empty 204, false gives 400 for an active
            // record, and true gives 200.
            var deleted = await _masterCountryService.Delete(id);

            if (deleted == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "No Content";
                return NoContent();
            }

            if (deleted == false)
            {
                _responseHelper.Status = StatusCodes.Status400BadRequest;
                _responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(_responseHelper);
            }

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Record successfully deleted";
            return Ok(_responseHelper);
        }

    }
}
