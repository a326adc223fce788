using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterAmendmentTypeDetailController : BaseController<IMasterAmendmentTypeDetailService>
    {
        private IMasterAmendmentTypeDetailService _masterAmendmentTypeDetailService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterAmendmentTypeDetailController(IMasterAmendmentTypeDetailService masterAmendmentTypeDetailService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterAmendmentTypeDetailService = masterAmendmentTypeDetailService;
            _tokenService = tokenService;
        }
        /// <summary>
        /// Every action goes through the TokenVerify filter via ServiceFilter, so TokenVerify must
        /// be registered with dependency injection.
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var response = await _masterAmendmentTypeDetailService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;
            return Ok(responseHelper);
        }
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // Only editable=true passes the caller's user id to the service. Null or false does a
            // plain lookup.
            if (editable.HasValue && editable == true)
                responseHelper.Data = await _masterAmendmentTypeDetailService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterAmendmentTypeDetailService.GetDataById(id);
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
        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            // The .Value call requires the token to carry a user id. A null id throws
            // InvalidOperationException before the service is called.
            await _masterAmendmentTypeDetailService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("GetByAmendmentTypeId")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByAmendmentTypeId([FromQuery] int amendmentTypeId)
        {
            var responseHelper = new ResponseHelper();
            // Task.FromResult only wraps the value, so the service call runs synchronously on the
            // request thread.
            var response = await Task.FromResult(_masterAmendmentTypeDetailService.GetDataByAmendmentTypeId(amendmentTypeId));
            if (response == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = response;
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            var response = new global::Entities.ViewModel.PaginationResult<ViewMasterAmendmentTypeDetailVM>();
            // Only an exact match with the configured admin role text lists every record. Any
            // other role is limited to rows tied to the caller's user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                response = await _masterAmendmentTypeDetailService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                response = await _masterAmendmentTypeDetailService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterAmendmentTypeDetailVM createMasterAmendmentTypeDetailVM)
        {
            var responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // Only active, non-deleted rows count as duplicates, so a Type may be re-added
                // while an older copy is inactive.
                bool isExist = await _masterAmendmentTypeDetailService.Exists(x => x.Type == createMasterAmendmentTypeDetailVM.Type 
                && x.MasterAmendmentTypeId == createMasterAmendmentTypeDetailVM.MasterAmendmentTypeId 
                && x.IsDelete == false && x.IsActive == true);

                if(isExist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterAmendmentTypeDetailVM;
                    return Conflict(responseHelper);
                }

                await _masterAmendmentTypeDetailService.Create(createMasterAmendmentTypeDetailVM, GetUserIdFromAccessToken());
                await _masterAmendmentTypeDetailService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterAmendmentTypeDetailVM;
                return Ok(responseHelper);
            }
            responseHelper.Status = 424;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterAmendmentTypeDetailVM editMasterAmendmentTypeDetailVM)
        {
            var responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive, so an inactive record with the
            // same Type also conflicts. It excludes the record's own Id, so saving without
            // changing Type passes.
            bool isExist = await _masterAmendmentTypeDetailService.Exists(x => x.Type == editMasterAmendmentTypeDetailVM.Type 
                && x.Id != editMasterAmendmentTypeDetailVM.Id
                && x.MasterAmendmentTypeId == editMasterAmendmentTypeDetailVM.MasterAmendmentTypeId 
                && x.IsDelete == false);

            if (isExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterAmendmentTypeDetailVM;
                return Conflict(responseHelper);
            }

            var qtEdit = await _masterAmendmentTypeDetailService.GetDataById(editMasterAmendmentTypeDetailVM.Id);
            // The save goes ahead only if the caller holds the edit lock (EditingBy matches their
            // user id) or sends IsForceEdit true. IsForceEdit also skips the null check, so a
            // record that was not found still reaches Modify.
            if ((qtEdit != null && qtEdit.EditingBy == GetUserIdFromAccessToken()) || editMasterAmendmentTypeDetailVM.IsForceEdit == true)
            {
                await _masterAmendmentTypeDetailService.Modify(editMasterAmendmentTypeDetailVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterAmendmentTypeDetailVM;
                return Ok(responseHelper);
            }
            // A lock held by another user still returns HTTP 200, so clients must read the message
            // to tell this apart from a successful edit.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterAmendmentTypeDetailVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values sit in one path segment separated by a comma, for example PUT
        /// api/MasterAmendmentTypeDetail/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();

            await _masterAmendmentTypeDetailService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // Delete returns three states: null gives 204, false means the service refused the
            // delete, and true gives 200.
            var response = await _masterAmendmentTypeDetailService.Delete(id);

            if (response == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (response == false)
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
