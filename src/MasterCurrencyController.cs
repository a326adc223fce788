using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Controllers;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;
using Contracts.Common;

namespace PeldaTec.WebApi
{
    /// <summary>
    /// Every action carries the TokenVerify filter, which ServiceFilter resolves from dependency
    /// injection, so TokenVerify must be registered there.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterCurrencyController : BaseController<IMasterCurrencyService>
    {
        private IMasterCurrencyService _masterCurrencyService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterCurrencyController(IMasterCurrencyService masterCurrencyService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterCurrencyService = masterCurrencyService;
            _tokenService = tokenService;
        }

        #region Get Methods
        /// <summary>
        /// Gets all Currency records
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterCurrencyService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }
        /// <summary>
        /// Gets a Currency record by Id
        /// </summary>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // Only an editable fetch passes the caller's id to the service. A null or false
            // editable reads without it.
            if (editable == true)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterCurrencyService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterCurrencyService.GetDataById(id);
            }
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent() sends an empty 204, so the helper fields set above never reach the
                // client.
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // .Value throws InvalidOperationException when the token yields no user id.
            await _masterCurrencyService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        [HttpGet("GetByEffectiveDate")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByEffectiveDate()
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterCurrencyService.GetByEffectiveDate();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterCurrencyVM> result = new PaginationResult<ViewMasterCurrencyVM>();
            // The role text is compared by exact, case-sensitive string equality. Non-admins get
            // results filtered by their user id, and admins get every record.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                result = await _masterCurrencyService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                result = await _masterCurrencyService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        #endregion Get Methods
        #region Insert-Update-Delete Methods
        /// <summary>
        /// Creates a Currency record.
        /// </summary>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCurrencyVM createMasterCurrencyVM)
        {
            var responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // FOR MORE THEN ONE SAME EFFECTIVE FROM DATE
                if (await _masterCurrencyService.Exists(x => x.EffectiveFrom.Date == createMasterCurrencyVM.EffectiveFrom.Date && !x.IsDelete && x.IsActive == true))
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterCurrencyVM;
                    return Conflict(responseHelper);
                }
                await _masterCurrencyService.Create(createMasterCurrencyVM, GetUserIdFromAccessToken());
                await _masterCurrencyService.Save();
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterCurrencyVM;
                return Ok(responseHelper);
            }
            // The HTTP status sent is 400, while the body's Status field holds 424.
            responseHelper.Status = StatusCodes.Status424FailedDependency;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCurrencyVM editMasterCurrencyVM)
        {
            var responseHelper = new ResponseHelper();
            // Unlike Add, this duplicate check counts inactive rows too and excludes the record
            // being edited. It runs before the lock check, so a clashing date returns 409 even
            // with IsForceEdit.
            if (await _masterCurrencyService.Exists(x => x.EffectiveFrom.Date == editMasterCurrencyVM.EffectiveFrom.Date && x.Id != editMasterCurrencyVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterCurrencyVM;
                return Conflict(responseHelper);
            }
            var currency = await _masterCurrencyService.GetDataById(editMasterCurrencyVM.Id);
            // The caller may save only while holding the edit lock (EditingBy equals the caller's
            // id); IsForceEdit skips that check and also lets Modify run when no record was found
            // for the Id.
            if ((currency != null && currency.EditingBy == GetUserIdFromAccessToken()) || editMasterCurrencyVM.IsForceEdit == true)
            {
                await _masterCurrencyService.Modify(editMasterCurrencyVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterCurrencyVM;
                return Ok(responseHelper);
            }
            else
            {
                // A lock refusal still returns HTTP 200, so clients must read Message to tell it
                // from a successful edit.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterCurrencyVM;
                return Ok(responseHelper);
            }
        }
        /// <summary>
        /// Both values are path segments separated by a comma, for example PUT
        /// api/MasterCurrency/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterCurrencyService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            var response = await _masterCurrencyService.Delete(id);
            // Delete returns a three-state result: null gives 204, false gives 400 because the
            // record is active, and true gives 200.
            if (response == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (response == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
        #endregion Insert-Update-Delete Methods
    }
}
