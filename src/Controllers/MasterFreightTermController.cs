using System;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using PeldaTec.WebApi.Helpers;
using LoggerService;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Entities.ViewModel;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.WebApi.Filters;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for freight terms. Every action runs the TokenVerify filter, and the caller's
    /// id and role are read from the access token through the base controller.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterFreightTermController : BaseController<IMasterFreightTermService>
    {
        private IMasterFreightTermService _freightTermService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterFreightTermController(
          IMasterFreightTermService freightTermService,
          ITokenService tokenService,
          IOptions<AppSettings> appSettings) : base(tokenService)
        {

          _freightTermService = freightTermService;
          _tokenService = tokenService;
          _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _freightTermService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an explicit true passes the caller's user id to the service. Null or false uses
            // the overload without it.
            if(editable.HasValue && editable == true)
            { 
                responseHelper.Data = await _freightTermService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            { 
                responseHelper.Data = await _freightTermService.GetDataById(id);
            }
            // NoContent() sends no body, so the Status and Message set on the helper here never
            // reach the client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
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
            ResponseHelper responseHelper = new ResponseHelper();
            // .Value throws InvalidOperationException when the token yields no user id, so this
            // call needs an identified caller.
            await _freightTermService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = new PaginationResult<ViewMasterFreightTermsVM>();
            // This is an ordinal, case-sensitive string compare against the configured admin role.
            // Admins get every record; any other role gets results scoped to its own user id.
            if(GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            { 
                result = await _freightTermService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                result = await _freightTermService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterFreightTermsVM masterfreighrTermVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            #region "param validation"
            if (!ModelState.IsValid)
            {
                // The HTTP response is 400, while the body's Status field reports 424. Clients
                // reading only the body see 424.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            #endregion

            #region "Data Validation"
            // An empty or null SapCode skips the uniqueness check, so several records may have no
            // SapCode. When present, it must be unique across all records, including deleted and
            // inactive ones.
            if (!string.IsNullOrEmpty(masterfreighrTermVM.SapCode))
            {
                var exist = await _freightTermService.Exists(x => x.SapCode == masterfreighrTermVM.SapCode);
                if (exist)
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Sap Code already exist";
                    responseHelper.Data = masterfreighrTermVM;
                    return Conflict(responseHelper);
                }
            }
            // Term must be unique only among active, non-deleted records. An inactive or deleted
            // record with the same Term does not block creation.
            var existingRec = await _freightTermService.Exists(x => x.Term == masterfreighrTermVM.Term && x.IsDelete == false && x.IsActive == true);
            if (existingRec)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterfreighrTermVM;
                return Conflict(responseHelper);
            }
            #endregion

            #region "Insert"
            await _freightTermService.Create(masterfreighrTermVM, GetUserIdFromAccessToken());
            await _freightTermService.Save();
            #endregion

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = masterfreighrTermVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterFreightTermsVM masterFreigTermVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            #region "Data Validation"
            if (!string.IsNullOrEmpty(masterFreigTermVM.SapCode))
            {
                // The record's own Id is excluded, so resubmitting an unchanged SapCode passes.
                // Deleted records are ignored here, unlike in Add.
                var exist = await _freightTermService.Exists(x => x.SapCode == masterFreigTermVM.SapCode && x.Id != masterFreigTermVM.Id && x.IsDelete == false);
                if (exist)
                {
                    responseHelper.Status = StatusCodes.Status409Conflict;
                    responseHelper.Message = "Sap Code already exist";
                    responseHelper.Data = masterFreigTermVM;
                    return Conflict(responseHelper);
                }
            }
            // Unlike Add, inactive records still count here. Only deleted ones and the record
            // itself are excluded.
            var existingRec = await _freightTermService.Exists(x => x.Term == masterFreigTermVM.Term && x.IsDelete == false && x.Id != masterFreigTermVM.Id);
            if (existingRec)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = masterFreigTermVM;
                return Conflict(responseHelper);
            }
            var dbResult = await _freightTermService.GetDataById(masterFreigTermVM.Id);
            // The update goes ahead when the stored EditingBy matches the caller, or when
            // IsForceEdit is true. A forced edit bypasses the lock and also skips the null check
            // on dbResult.
            if((dbResult != null && dbResult.EditingBy == GetUserIdFromAccessToken()) || masterFreigTermVM.IsForceEdit == true)
            {
                await _freightTermService.Modify(masterFreigTermVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = masterFreigTermVM;
                return Ok(responseHelper);
            }
            // A lock conflict still returns HTTP 200, so clients must tell it apart from success
            // by the Message.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = masterFreigTermVM;
            return Ok(responseHelper);
            #endregion
        }

        [HttpPut]
        [Route("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _freightTermService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The service returns a tri-state result. Null means no record (204), false means the
            // record is still active and is kept (400), and true means it was deleted (200).
            var dbData = await _freightTermService.Delete(id);
            if (dbData == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            if (dbData == false)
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
