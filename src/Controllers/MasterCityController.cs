using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Net;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action uses ServiceFilter, so TokenVerify must be registered in dependency injection,
    /// or each request fails when the filter is resolved.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCityController : BaseController<IMasterCityService>
    {
        private IMasterCityService _masterCityService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterCityController(IMasterCityService masterCityService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterCityService = masterCityService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new Helpers.ResponseHelper();

            var responseData = await _masterCityService.GetAllData();

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = responseData;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new Helpers.ResponseHelper();

            // Only when editable is true is the caller's user id passed to the service;
            // cancelEditing passes the same id back for this record.
            if (editable != null && (bool)editable)
            {
                int? editedBy = GetUserIdFromAccessToken();

                responseHelper.Data = await _masterCityService.GetDataById(id, editedBy);
            }
            else
            {
                responseHelper.Data = await _masterCityService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                // NoContent sends 204 with no body, so the helper fields set above never reach the
                // client.
                return NoContent();
            }

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";


            return Ok(responseHelper);
        }
        [HttpGet]
        [Route("GetByDistrictId")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> GetByDistrictId([FromQuery] int stateId)
        {
            var responseHelper = new Helpers.ResponseHelper();

            // Task.FromResult only wraps the result, so the service call runs synchronously on the
            // request thread.
            var responseData = await Task.FromResult(_masterCityService.GetDataByDistrictId(stateId));

            if (responseData == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";
                responseHelper.Data = responseData;
                return NoContent();
            }
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = responseData;


            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();

            // Casting the nullable id throws InvalidOperationException if the token yields no user
            // id.
            await _masterCityService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        #region GET Filters
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            var response = new global::Entities.ViewModel.PaginationResult<ViewMasterCityVM>();

            // Non-admin callers get results scoped by their user id; the role must equal the
            // configured admin text exactly to see all rows.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                response = await _masterCityService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                response = await _masterCityService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;

            return Ok(responseHelper);
        }
        #endregion
        #region POST Method
        [HttpPost]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> Add(Entities.ViewModel.CreateMasterCityVM createMasterCityVM)
        {
            var responseHelper = new Helpers.ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body carries 424 while the HTTP status is 400.
                responseHelper.Status = (int)HttpStatusCode.FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted rows with the same name in the same district count as
            // duplicates here.
            if (await _masterCityService.Exists(x => (x.Name == createMasterCityVM.Name && x.MasterDistrictId == createMasterCityVM.MasterDistrictId) && !x.IsDelete && x.IsActive == true))
            {
                responseHelper.Status = (int)HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterCityVM;

                return Conflict(responseHelper);
            }

            await _masterCityService.Create(createMasterCityVM, GetUserIdFromAccessToken());
            await _masterCityService.Save();

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterCityVM;

            return Ok(responseHelper);
        }
        #endregion
        #region Put Method
        [HttpPut]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCityVM editMasterCityVM)
        {
            var responseHelper = new ResponseHelper();

            // The duplicate check excludes the record being edited and deleted rows, but unlike
            // Add it does not filter on IsActive, so an inactive duplicate also blocks the edit.
            if (await _masterCityService.Exists(x => (x.Name == editMasterCityVM.Name && x.MasterDistrictId == editMasterCityVM.MasterDistrictId) && x.Id != editMasterCityVM.Id && !x.IsDelete))
            {
                responseHelper.Status = (int)HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterCityVM;

                return Conflict(responseHelper);
            }
            var record = await _masterCityService.GetDataById(editMasterCityVM.Id);
            // Saving proceeds only if the record exists and its EditingBy matches the caller, or
            // if IsForceEdit is true; force edit skips both the lock check and the null check.
            if ((record != null && record.EditingBy == GetUserIdFromAccessToken()) || editMasterCityVM.IsForceEdit == true)
            {
                await _masterCityService.Modify(editMasterCityVM, GetUserIdFromAccessToken());

                responseHelper.Status = (int)HttpStatusCode.OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterCityVM;

                return Ok(responseHelper);
            }

            // A refused edit still returns HTTP 200, so clients must read Message to tell it apart
            // from a successful edit.
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterCityVM;
            return Ok(responseHelper);

        }
        #endregion
        /// <summary>
        /// Both values travel in one path segment pair, for example PUT api/MasterCity/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new Helpers.ResponseHelper();

            await _masterCityService.ToogleStatus(id, isActive);
            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(Filters.TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new Helpers.ResponseHelper();

            var success = await _masterCityService.Delete(id);

            // Delete returns a tri-state result: null means no record (204), false means the
            // record is still active (400), and true means it was deleted.
            switch (success)
            {
                case null:
                    responseHelper.Status = (int)HttpStatusCode.NoContent;
                    responseHelper.Message = "No Content";
                    return NoContent();
                case false:
                    responseHelper.Status = (int)HttpStatusCode.BadRequest;
                    responseHelper.Message = "Active record cannot be deleted";
                    return BadRequest(responseHelper);
                default:
                    responseHelper.Status = (int)HttpStatusCode.OK;
                    responseHelper.Message = "Record successfully deleted";
                    return Ok(responseHelper);
            }
        }
    }
}
