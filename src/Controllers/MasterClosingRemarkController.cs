using PeldaTec.Contracts;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Entities.Models;
using Contract.Common;

namespace PeldaTec.WebApi.Controllers
{
    #region snippet1
    /// <summary>
    /// Every endpoint in this controller runs the TokenVerify service filter before executing, so
    /// each action can read the user from the access token.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterClosingRemarkController : BaseController<IMasterClosingRemarkService>
    {
        private IMasterClosingRemarkService _masterClosingRemarkService;
        private global::Contracts.Common.ITokenService _tokenService;
        /// <summary>
        /// declaration
        /// </summary>
        private readonly AppSettings _appSettings;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="masterClosingRemarkService"></param>
        /// <param name="tokenService"></param>
        /// <param name="appSettings"></param>
        public MasterClosingRemarkController(IMasterClosingRemarkService masterClosingRemarkService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterClosingRemarkService = masterClosingRemarkService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// API for Get Remarks By Module
        /// </summary>
        /// <returns></returns>
        #region  Get Remarks By Module
        [HttpGet("GetByModule/{ModuleName}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByModule(string ModuleName)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterClosingRemarkService.GetDataByModule(ModuleName);
            // Only an empty list maps to 204. A null result falls through to 200 with null Data.
            if (data != null && data.Count == 0)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }
        #endregion
        /// <summary>
        /// API for Get All
        /// </summary>
        /// <returns>All Records </returns>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterClosingRemarkService.GetAllData();
            if (data != null && data.Count == 0)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// API for Get Details by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns> Get By Id</returns>
        #region  Get by Id
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only a request with editable=true passes the caller's id to the service. A null or
            // false flag uses the overload without a user.
            if (editable.HasValue && editable.Value == true)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterClosingRemarkService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterClosingRemarkService.GetDataById(id);
            }

            // A missing record is reported as 204 rather than 404.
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
        #endregion

        /// <summary>
        /// API for Cancel Editing
        /// </summary>
        /// <param name="id"></param>
        /// <returns> Id of the record</returns>
        #region  Cancel Editing
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The cast of the nullable user id throws InvalidOperationException when the token
            // yields no user id, so this call requires a resolvable user.
            await _masterClosingRemarkService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            // The id is echoed back as given, whether or not a lock existed for it.
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        #endregion

        /// <summary>
        /// API for Get Module List
        /// </summary>
        /// <returns>List Data</returns>
        [HttpGet("GetModuleList")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetModuleList()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterClosingRemarkService.GetModulesList();
            if (data != null && data.Count == 0)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// API for Get All By Pagination
        /// </summary>
        /// <returns>All Records </returns>
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = new global::Entities.ViewModel.PaginationResult<ViewMasterClosingRemarkVM>();
            // Any role other than AdminRoleText gets results scoped to the caller's user id. The
            // comparison is an ordinal, case-sensitive string match, so a role differing only in
            // case is treated as non-admin.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterClosingRemarkService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _masterClosingRemarkService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// API for Add Details and Params MasterClosingRemarkVM
        /// </summary>
        /// <param name="masterClosingRemarkVM"></param>
        /// <returns></returns>
        #region  Add  
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterClosingRemarkVM masterClosingRemarkVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The body carries status 424 while the HTTP response itself is 400.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            #region validation to check duplicate
            // A remark counts as a duplicate only when an active, non-deleted record has the same
            // Remarks text and ModulesId. Inactive or deleted rows with that text do not block
            // creation.
            if (await _masterClosingRemarkService.Exists(x => x.Remarks == masterClosingRemarkVM.Remarks && x.ModulesId == masterClosingRemarkVM.ModulesId && !x.IsDelete && x.IsActive == true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterClosingRemarkVM;
                return Conflict(responseHelper);
            }
            #endregion

            await _masterClosingRemarkService.Create(masterClosingRemarkVM, GetUserIdFromAccessToken());
            await _masterClosingRemarkService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = masterClosingRemarkVM;
            return Ok(responseHelper);
        }
        #endregion

        /// <summary>
        /// API for  Edit  
        /// </summary>
        /// <param name="masterClosingRemarkVM"></param>
        /// <returns></returns>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterClosingRemarkVM masterClosingRemarkVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            #region validation to check duplicate
            // The edit duplicate check excludes the record's own Id and deleted rows. It does not
            // filter on IsActive, so an inactive remark with the same text and module also blocks
            // the edit.
            if (await _masterClosingRemarkService.Exists(x => x.Remarks == masterClosingRemarkVM.Remarks && x.ModulesId == masterClosingRemarkVM.ModulesId && x.Id != masterClosingRemarkVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterClosingRemarkVM;
                return Conflict(responseHelper);
            }
            #endregion
            //isForceEdit identifies that data loaded for force editing
            var editableData = await _masterClosingRemarkService.GetDataById(masterClosingRemarkVM.Id);
            // The change is applied when the caller holds the editing lock on the record, or when
            // IsForceEdit is true. A forced edit skips the lock check and also runs when the
            // record lookup returned null.
            if ((editableData != null && editableData.EditingBy == GetUserIdFromAccessToken()) || masterClosingRemarkVM.IsForceEdit == true)
            {
                await _masterClosingRemarkService.Modify(masterClosingRemarkVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterClosingRemarkVM;
            }
            else
            {
                // A refused edit still answers with HTTP 200 and body status 200. Callers can tell
                // it apart from a success only by the message, because Data echoes the submitted
                // model in both cases.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = masterClosingRemarkVM;
            }
            return Ok(responseHelper);
        }

        /// <summary>
        /// API for Toogle Status
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result is not checked. The response is 200 whatever id is given.
            await _masterClosingRemarkService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        /// <summary>
        /// API for Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        #region delete
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            bool? isRecordPresent = await _masterClosingRemarkService.Delete(id);
            // Delete reports three outcomes. Null means no such record and gives 204. False means
            // the record is still active and gives 400. True means it was deleted.
            if (!isRecordPresent.HasValue)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (!isRecordPresent.Value)
            {
                responseHelper.Status = 400;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
        #endregion

        #endregion





    }
}
