using AutoMapper;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.Extensions.Options;
using Swashbuckle.AspNetCore.SwaggerGen;
using System;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action is behind the TokenVerify filter. Because it is applied through ServiceFilter,
    /// TokenVerify must be registered in dependency injection.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterFOCReasonController : BaseController<IMasterFOCReasonService>
    {
        private IMasterFOCReasonService _masterFOCReasonService;
        private ITokenService _tokenService;

        readonly AppSettings _appSettings;
        public MasterFOCReasonController(IMasterFOCReasonService masterFOCReasonService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            // The options are read once, when the controller is constructed.
            _appSettings = appSettings.Value;
            _masterFOCReasonService = masterFOCReasonService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();

            // This always answers 200, even when there are no records.
            var data = await _masterFOCReasonService.GetAllData();
            var datas = data;

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = datas;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // A null editable is treated like false. Only true passes the caller's user id to the
            // service.
            if (editable.HasValue && editable.Value)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterFOCReasonService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterFOCReasonService.GetDataById(id);
            }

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

            // The caller's token must hold a user id, because .Value throws
            // InvalidOperationException when it is null.
            await _masterFOCReasonService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("GetByWarrantyCriteria")]

        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByWarrantyCriteria(string warrantyCriteria)
        {
            var responseHelper = new ResponseHelper();

            var userId = GetUserIdFromAccessToken();
            // Task.FromResult wraps a result the service call has already produced, so this await
            // adds no asynchrony.
            var responseData = await Task.FromResult(_masterFOCReasonService.GetDataByWarrantyCriteria(warrantyCriteria, userId));

            if (responseData == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = responseData;
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = responseData;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();

            var response = new PaginationResult<ViewMasterFOCReasonVM>();
            // The role check compares strings exactly and case-sensitively against AdminRoleText.
            // Any other role, or no role, gets only the pages scoped to the caller's user id. Only
            // an exact match sees every record.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                response = await _masterFOCReasonService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                response = await _masterFOCReasonService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterFOCReasonVM createMasterFOCReasonVM)
        {
            var responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body carries 424 while the HTTP response itself is 400 Bad Request.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            else if (await _masterFOCReasonService.Exists(x => x.Name == createMasterFOCReasonVM.Name && x.MasterDepartmentId == createMasterFOCReasonVM.MasterDepartmentId && x.SeedingWarrantyCriteriaValue == createMasterFOCReasonVM.SeedingWarrantyCriteriaValue && x.IsDelete == false))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterFOCReasonVM;
                return Conflict(responseHelper);
            }
            else
            {
                // Create is followed by Save, and success is reported only after both have
                // finished.
                await _masterFOCReasonService.Create(createMasterFOCReasonVM, GetUserIdFromAccessToken());
                await _masterFOCReasonService.Save();

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterFOCReasonVM;
                
            }

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterFOCReasonVM editMasterFOCReasonVM)
        {
            var responseHelper = new ResponseHelper();
            // The duplicate rule matches Add's (same Name, department and warranty criteria value
            // among non-deleted rows) but leaves out the record's own Id, so saving it unchanged
            // is not a conflict.
            if (await _masterFOCReasonService.Exists(x => x.Name == editMasterFOCReasonVM.Name && x.MasterDepartmentId == editMasterFOCReasonVM.MasterDepartmentId && x.SeedingWarrantyCriteriaValue == editMasterFOCReasonVM.SeedingWarrantyCriteriaValue && x.Id != editMasterFOCReasonVM.Id && x.IsDelete == false))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterFOCReasonVM;
                return Conflict(responseHelper);
            }
            else
            {
                ViewMasterFOCReasonVM oldData = await _masterFOCReasonService.GetDataById(editMasterFOCReasonVM.Id);

                // The edit goes through only if the stored record is marked as being edited by
                // this caller, or if IsForceEdit is true. IsForceEdit skips the check even when no
                // stored record was found.
                if ((oldData != null && oldData.EditingBy == GetUserIdFromAccessToken()) || editMasterFOCReasonVM.IsForceEdit == true)
                {
                    await _masterFOCReasonService.Modify(editMasterFOCReasonVM, GetUserIdFromAccessToken());

                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterFOCReasonVM;
                }
                else
                {
                    // A refused edit still answers HTTP 200 with the submitted data, so clients
                    // must read Message to tell it apart from a success.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterFOCReasonVM;
                }
            }

            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values travel in one path segment separated by a comma, e.g. PUT
        /// api/MasterFOCReason/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();

            await _masterFOCReasonService.ToogleStatus(id, isActive);

            //update success
            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            var result = await _masterFOCReasonService.Delete(id);

            // Data not found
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

            //Delete Success
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully deleted";
            return Ok(responseHelper);
        }
    }
}
