using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using log4net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs the TokenVerify filter and wraps its result in a ResponseHelper carrying
    /// Status, Message and Data.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterXMLInfoController: BaseController<IMasterXMLInfoService>
    {
        private IMasterXMLInfoService _masterXMLInfoService = null;
        private ITokenService _tokenService = null;
        private readonly AppSettings _appSettings;
        public MasterXMLInfoController(IMasterXMLInfoService masterXMLInfoService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            this._masterXMLInfoService = masterXMLInfoService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var masterXMLInfo = await _masterXMLInfoService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterXMLInfo;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();


            // A null editable counts as false. Only the editable path passes the caller's id to
            // the service.
            if (editable.GetValueOrDefault())
            {
                var userid =  GetUserIdFromAccessToken();
                responseHelper.Data = await _masterXMLInfoService.GetDataById(id, userid);
            }
            else
            {
                responseHelper.Data = await _masterXMLInfoService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the Status and Message set just above never reach
                // the client.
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
            ResponseHelper responseHelper = new ResponseHelper();

            // Reading Value throws InvalidOperationException when the token yields no user id.
            await _masterXMLInfoService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            PaginationResult<ViewMasterXMLInfoVM> pagingMasterXmlInfo = new PaginationResult<ViewMasterXMLInfoVM>();
            // Callers whose role text differs from the configured admin text see only pages
            // filtered by their own user id. Admins get the unfiltered list.
            if(GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                pagingMasterXmlInfo =
                    await _masterXMLInfoService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                pagingMasterXmlInfo =
                    await _masterXMLInfoService.GetAllDataByPagination(PageNumber, PageSize);
            }
               
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = pagingMasterXmlInfo;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterXMLInfoVM createMasterXMLInfoVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // A duplicate means the same Code and Description on a record that is both active and
            // not deleted.
            if (await _masterXMLInfoService.Exists(
                x => 
                    x.Code  == createMasterXMLInfoVM.Code &&
                    x.Description == createMasterXMLInfoVM.Description &&
                    !x.IsDelete &&
                    x.IsActive 
              )
            )
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterXMLInfoVM;
                return Conflict(responseHelper);
            }

            await _masterXMLInfoService.Create(createMasterXMLInfoVM, GetUserIdFromAccessToken());

            // Create only stages the new record. Save is the call that persists it.
            await _masterXMLInfoService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterXMLInfoVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterXMLInfoVM editMasterXMLInfoVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this check ignores IsActive and excludes the record being edited, so an
            // inactive twin still blocks the edit.
            if (await _masterXMLInfoService.Exists(
                x =>
                    x.Code == editMasterXMLInfoVM.Code &&
                    x.Description == editMasterXMLInfoVM.Description &&
                    x.Id != editMasterXMLInfoVM.Id &&
                    !x.IsDelete
              )
            )
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterXMLInfoVM;
                return Conflict(responseHelper);
            }

            var dataById = await _masterXMLInfoService.GetDataById(editMasterXMLInfoVM.Id);

            // Editing is allowed only when the stored record's EditingBy matches the caller's id,
            // or when IsForceEdit is true. A forced edit goes ahead even if no record was found by
            // id.
            if ((dataById != null && dataById.EditingBy == GetUserIdFromAccessToken()) || editMasterXMLInfoVM.IsForceEdit == true)
            {
                await _masterXMLInfoService.Modify(editMasterXMLInfoVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterXMLInfoVM;

                return Ok(responseHelper);
            }

            // A refused edit still returns HTTP 200, so clients must read Message to tell it apart
            // from a success.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterXMLInfoVM;

            return Ok(responseHelper);
        }

        /// <summary>
        /// The id and flag share one path segment, for example PUT api/MasterXMLInfo/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterXMLInfoService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }


        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Delete yields a nullable bool: null maps to 204, false means the record is still
            // active and maps to 400, and true means it was removed.
            var isDeleted = await _masterXMLInfoService.Delete(id);

            if (isDeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (isDeleted == false)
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
