using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.VisualBasic;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs the TokenVerify service filter, which must be registered in DI for the
    /// filter to resolve.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterDeliveryTermsController : BaseController<IMasterDeliveryTermsService>
    {
        private IMasterDeliveryTermsService _masterDeliveryTermsService;
        private global::Contracts.Common.ITokenService _tokenService;
        private ResponseHelper responseHelper = new ResponseHelper();
        private readonly AppSettings _appSettings;
        public MasterDeliveryTermsController(IMasterDeliveryTermsService masterDeliveryTermsService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterDeliveryTermsService = masterDeliveryTermsService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterDeliveryTermsService.GetAllData();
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
            // A null or false editable takes the plain lookup. Only true passes the caller's id on
            // to the service.
            if (editable == true)
                responseHelper.Data = await _masterDeliveryTermsService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterDeliveryTermsService.GetDataById(id);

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
            // Nullable .Value throws InvalidOperationException when the token yields no user id,
            // so this call needs an identified caller.
            await _masterDeliveryTermsService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            var result = new global::Entities.ViewModel.PaginationResult<ViewMasterDeliveryTermsVM>();
            // The role is compared with AdminRoleText using ordinal string equality. Any other or
            // null role gets only results scoped to the caller's user id, and admins get every
            // row.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                result = await _masterDeliveryTermsService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                result = await _masterDeliveryTermsService.GetAllDataByPagination(PageNumber, PageSize);


            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterDeliveryTermsVM createMasterDeliveryTermsVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The HTTP response is 400, while the body's Status reports 424.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            if (!string.IsNullOrEmpty(createMasterDeliveryTermsVM.SapCode))
            {
                // Unlike Edit, this check has no IsDelete or IsActive filter, so a SapCode held by
                // a deleted or inactive record is still refused.
                bool cekSapCode = await _masterDeliveryTermsService.Exists(x => x.SapCode == createMasterDeliveryTermsVM.SapCode);

                if (cekSapCode)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Sap Code already exist";
                    responseHelper.Data = createMasterDeliveryTermsVM;
                    return Conflict(responseHelper);
                }
            }

            // Only active, non-deleted terms count as duplicates here. A Term matching a deleted
            // or inactive record can be created again.
            bool cek = await _masterDeliveryTermsService.Exists(x => x.Term == createMasterDeliveryTermsVM.Term && x.IsDelete == false && x.IsActive == true);
            if (cek)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterDeliveryTermsVM;
                return Conflict(responseHelper);
            }
            await _masterDeliveryTermsService.Create(createMasterDeliveryTermsVM, GetUserIdFromAccessToken());
            await _masterDeliveryTermsService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            // The response echoes the submitted model, not the stored entity, so generated fields
            // such as Id are not returned.
            responseHelper.Data = createMasterDeliveryTermsVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterDeliveryTermsVM editMasterDeliveryTermsVM)
        {
            var responseHelper = new ResponseHelper();

            if (!string.IsNullOrEmpty(editMasterDeliveryTermsVM.SapCode))
            {
                // Both duplicate checks leave out the record's own Id and deleted rows, so keeping
                // an unchanged SapCode or Term does not conflict with itself.
                var cekSapCode = await _masterDeliveryTermsService.Exists(x => x.SapCode == editMasterDeliveryTermsVM.SapCode && x.Id != editMasterDeliveryTermsVM.Id && x.IsDelete == false);
                if (cekSapCode)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Sap Code already exist";
                    responseHelper.Data = editMasterDeliveryTermsVM;
                    return Conflict(responseHelper);
                }
            }

            bool cek = await _masterDeliveryTermsService.Exists(x => x.Term == editMasterDeliveryTermsVM.Term && x.Id != editMasterDeliveryTermsVM.Id && x.IsDelete == false);
            if (cek)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterDeliveryTermsVM;
                return Conflict(responseHelper);
            }

            var dataEditingBy = await _masterDeliveryTermsService.GetDataById(editMasterDeliveryTermsVM.Id);
            // The save happens only when the stored record's EditingBy matches the caller or the
            // client sets IsForceEdit. A missing record without force edit is refused too. The
            // refusal still returns HTTP 200 with Status 200, so clients must read Message to tell
            // it apart from success.
            if (
                (dataEditingBy != null && dataEditingBy.EditingBy == GetUserIdFromAccessToken())
                || editMasterDeliveryTermsVM.IsForceEdit == true
                )
            {
                await _masterDeliveryTermsService.Modify(editMasterDeliveryTermsVM, GetUserIdFromAccessToken());
                await _masterDeliveryTermsService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterDeliveryTermsVM;
                return Ok(responseHelper);
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterDeliveryTermsVM;
                return Ok(responseHelper);
            }

            
        }

        /// <summary>
        /// Both values come from one path segment, e.g. PUT api/MasterDeliveryTerms/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterDeliveryTermsService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            var result = await _masterDeliveryTermsService.Delete(id);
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
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
