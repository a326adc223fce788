using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action goes through the TokenVerify filter and wraps its result in a ResponseHelper
    /// envelope.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterAnnexureController : BaseController<IMasterAnnexureService>
    {
        private IMasterAnnexureService _masterAnnexureService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterAnnexureController(IMasterAnnexureService masterAnnexureService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterAnnexureService = masterAnnexureService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterAnnexureService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // A null or false editable flag takes the read path, which passes null instead of the
            // caller's id.
            if (editable.HasValue && editable.Value)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterAnnexureService.GetDataById(id, userId);
            }
            else
                responseHelper.Data = await _masterAnnexureService.GetDataById(id, null);

            // NoContent sends no body, so the Status and Message set here never reach the client.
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
            // Value requires the token to carry a user id; a null id throws
            // InvalidOperationException here.
            await _masterAnnexureService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetByEffectiveDate")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByEffectiveDate()
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterAnnexureService.GetByEffectiveDate();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            // This instance is replaced on both branches below.
            var result = new global::Entities.ViewModel.PaginationResult<ViewMasterAnnexureVM>();
            // The role check is an exact, case-sensitive string comparison; a non-admin role
            // passes its user id to the service, while the admin role passes null.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                result = await _masterAnnexureService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                result = await _masterAnnexureService.GetAllDataByPagination(PageNumber, PageSize, null);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterAnnexureVM createMasterAnnexureVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The HTTP status is 400 while the body carries 424.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            await _masterAnnexureService.Create(createMasterAnnexureVM, GetUserIdFromAccessToken());
            await _masterAnnexureService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            // The response echoes the request model, not the stored entity.
            responseHelper.Data = createMasterAnnexureVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterAnnexureVM editMasterAnnexureVM)
        {
            var responseHelper = new ResponseHelper();
            var annexureEdit = await _masterAnnexureService.GetDataById(editMasterAnnexureVM.Id, null);
            // Editing proceeds when the stored record is held by the caller (EditingBy equals the
            // caller's id) or when IsForceEdit is true; a forced edit skips the lookup result
            // entirely, even when no record was found.
            if ((annexureEdit != null && annexureEdit.EditingBy == GetUserIdFromAccessToken()) || editMasterAnnexureVM.IsForceEdit == true)
            {
                await _masterAnnexureService.Modify(editMasterAnnexureVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterAnnexureVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still answers HTTP 200, so clients tell refusal from success only
                // by the message text.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterAnnexureVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values sit in one path segment, e.g. api/MasterAnnexure/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterAnnexureService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterAnnexureService.Delete(id);
            // Delete reports three outcomes: null gives 204, false gives 400 because the record is
            // active, and true gives 200.
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (!result.Value)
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
