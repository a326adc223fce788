using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Security.Claims;
using Contracts.Common;
using Contract.Common;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterApprovalLimitController : BaseController<IMasterSubAttachmentTypeService>
    {
        private IMasterApprovalLimitService _masterApprovalLimitService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterApprovalLimitController(IMasterApprovalLimitService masterApprovalLimitService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterApprovalLimitService = masterApprovalLimitService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper response = new ResponseHelper();

            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";
            response.Data = await _masterApprovalLimitService.GetAllData();


            return Ok(response);
        }

        [HttpGet("GetByEffectiveDate/{moduleName}/{approvalType}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByEffectiveDate(string moduleName, string approvalType)
        {
            ResponseHelper response = new ResponseHelper();

            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";
            response.Data = await _masterApprovalLimitService.GetByEffectiveDate(moduleName, approvalType);


            return Ok(response);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper response = new ResponseHelper();

            // The cast to int throws InvalidOperationException if the token yields no user id, so
            // this call needs a token that carries one.
            await _masterApprovalLimitService.CancelEditingById(id, (int)GetUserIdFromAccessToken()!);
            response.Status = StatusCodes.Status200OK;
            response.Message = "Success";
            response.Data = id;


            return Ok(response);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper response = new ResponseHelper();

            // The caller's id is passed only when editable is explicitly true; false or an absent
            // value reads the record without it.
            if (editable.HasValue && editable.Value)
            {
                int? userId = GetUserIdFromAccessToken();

                response.Data = await _masterApprovalLimitService.GetDataById(id, userId);
            }
            else
            {
                response.Data = await _masterApprovalLimitService.GetDataById(id);
            }

            if (response.Data == null)
            {
                response.Status = StatusCodes.Status204NoContent;
                response.Message = "Data not found";
                return NoContent();
            }

            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";

            return Ok(response);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper response = new ResponseHelper();
            PaginationResult<MasterApprovalLimitVM> masterApprovalLimitVM = new PaginationResult<MasterApprovalLimitVM>();

            // The role must equal AdminRoleText exactly (case-sensitive). Any other role, or none,
            // gets results narrowed by the caller's id, while an admin gets every record.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                masterApprovalLimitVM = await _masterApprovalLimitService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                masterApprovalLimitVM = await _masterApprovalLimitService.GetAllDataByPagination(PageNumber, PageSize);
            }

            response.Status = StatusCodes.Status200OK;
            response.Message = "Get Data Successfully";
            response.Data = masterApprovalLimitVM;


            return Ok(response);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterApprovalLimitVM createMasterApprovalLimitVM)
        {
            var responseHelper = new ResponseHelper();
            var exists = false;
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // A duplicate is the same final-approval config, designation and calendar day among
            // non-deleted, active rows. Times on the same day conflict; for example 09:00 and
            // 17:30 count as the same date.
            exists = await _masterApprovalLimitService.Exists(x => x.ConfigureFinalApprovalId == createMasterApprovalLimitVM.ConfigureFinalApprovalId && x.MasterDesignationId == createMasterApprovalLimitVM.MasterDesignationId && x.EffectiveDate.Date == createMasterApprovalLimitVM.EffectiveDate.Date && x.IsDelete == false && x.IsActive == true);

            if (exists)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterApprovalLimitVM;
                return Conflict(responseHelper);
            }

            // Save runs after Create, so success is reported only once both have completed.
            await _masterApprovalLimitService.Create(createMasterApprovalLimitVM, GetUserIdFromAccessToken());
            await _masterApprovalLimitService.Save();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterApprovalLimitVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterApprovalLimitVM editMasterApprovalLimitVM)
        {
            var responseHelper = new ResponseHelper();

            //Check for duplicate exists or not 
            var exists = await _masterApprovalLimitService.Exists(x => x.ConfigureFinalApprovalId == editMasterApprovalLimitVM.ConfigureFinalApprovalId && x.MasterDesignationId == editMasterApprovalLimitVM.MasterDesignationId && x.EffectiveDate.Date == editMasterApprovalLimitVM.EffectiveDate.Date && x.Id != editMasterApprovalLimitVM.Id && x.IsDelete == false);
            if (exists)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterApprovalLimitVM;
                return Conflict(responseHelper);
            }

            var tcData = await _masterApprovalLimitService.GetDataById(editMasterApprovalLimitVM.Id);

            // The edit goes through if the caller holds the record's EditingBy slot, or if
            // IsForceEdit is true. Force edit applies even when the record was not found, and a
            // null IsForceEdit counts as false. The duplicate check above runs before this lock
            // check.
            if ((tcData != null && tcData.EditingBy == GetUserIdFromAccessToken()) || editMasterApprovalLimitVM.IsForceEdit == true)
            {
                await _masterApprovalLimitService.Modify(editMasterApprovalLimitVM, GetUserIdFromAccessToken());


                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterApprovalLimitVM;
                return Ok(responseHelper);
            }
			else
			{

                // A lock refusal still returns 200, so clients have to read Message to tell it
                // apart from a successful edit.
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterApprovalLimitVM;
                return Ok(responseHelper);
            }
        }

        [HttpPut("DeleteByConfigureFinalApprovalId/{configureId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> DeleteByConfigureFinalApprovalId(int configureId)
        {
            ResponseHelper response = new ResponseHelper();


            // The response echoes configureId whether or not any records matched.
            await _masterApprovalLimitService.DeleteByConfigureId(configureId);
            response.Status = StatusCodes.Status200OK;
            response.Message = "Success";
            response.Data = configureId;


            return Ok(response);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            // The result has three states: null means not found (204), false means the record is
            // active and is refused (400), and true means it was deleted (200).
            bool? result = await _masterApprovalLimitService.Delete(id);
            if (result == null)
            {

                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();

            }
            else if (result == false)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }


            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
