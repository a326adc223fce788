using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterTaxClassController : BaseController<global::PeldaTec.Contracts.IMasterTaxClassService>
    {
        private global::PeldaTec.Contracts.IMasterTaxClassService _masterTaxClassService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterTaxClassController(global::PeldaTec.Contracts.IMasterTaxClassService masterTaxClassService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterTaxClassService = masterTaxClassService;
            this._tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var response = await _masterTaxClassService.GetAllData();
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
            // A null editable counts as false, so only an explicit true passes the caller's user
            // id to the lookup.
            if(editable == true)
                responseHelper.Data = await _masterTaxClassService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterTaxClassService.GetDataById(id);
            // NoContent() sends an empty body, so the Status and Message set on the helper here
            // never reach the client.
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
            // Value throws InvalidOperationException if the token yields no user id, so this
            // endpoint needs a token that carries one.
            await _masterTaxClassService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            global::Entities.ViewModel.PaginationResult<Entities.ViewModel.ViewMasterTaxClassVM> item = new global::Entities.ViewModel.PaginationResult<Entities.ViewModel.ViewMasterTaxClassVM>();
            // This is an exact, case-sensitive string comparison. Any role other than the
            // configured admin text gets the user-scoped page, and only an exact match sees the
            // unscoped list.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                item = await _masterTaxClassService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                item = await _masterTaxClassService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = item;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterTaxClassVM createMasterTaxClassVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Names only clash with records that are not deleted and are active. A deactivated
            // record's name can therefore be reused on create.
            var doesExist = await _masterTaxClassService.Exists(x => x.Name == createMasterTaxClassVM.Name && !x.IsDelete && x.IsActive == true);
            if (doesExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterTaxClassVM;
                return Conflict(responseHelper);
            }
            // Create stages the record, and it is persisted only by the Save call that follows.
            await _masterTaxClassService.Create(createMasterTaxClassVM, GetUserIdFromAccessToken());
            await _masterTaxClassService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterTaxClassVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterTaxClassVM editMasterTaxClassVM)
        {
            var responseHelper = new ResponseHelper();
            // Unlike Add, this check ignores IsActive, so an inactive record's name still blocks a
            // rename. The record's own Id is excluded, so keeping its current name is allowed.
            var doesExist = await _masterTaxClassService.Exists(x => x.Name == editMasterTaxClassVM.Name && x.Id != editMasterTaxClassVM.Id && !x.IsDelete);
            if (doesExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterTaxClassVM;
                return Conflict(responseHelper);
            }
            var item = await _masterTaxClassService.GetDataById(editMasterTaxClassVM.Id);
            // Editing proceeds when the caller holds the edit lock (EditingBy matches the caller's
            // id) or when IsForceEdit is true. A force edit goes ahead even if no record was
            // found.
            if ((item != null && item.EditingBy == GetUserIdFromAccessToken()) || editMasterTaxClassVM.IsForceEdit == true)
            {
                await _masterTaxClassService.Modify(editMasterTaxClassVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterTaxClassVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200, so clients must read Message to tell it
                // from success.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterTaxClassVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values travel in one path segment, for example PUT api/MasterTaxClass/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterTaxClassService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // Delete returns three outcomes: null means not found (204), false means the record is
            // still active (400), and true means it was deleted (200).
            bool? result = await _masterTaxClassService.Delete(id);
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (result == false)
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
