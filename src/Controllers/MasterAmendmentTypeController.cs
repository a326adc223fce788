using AutoMapper;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterAmendmentTypeController : BaseController<IMasterAmendmentTypeService>
    {
        private IMasterAmendmentTypeService _masterAmendmentTypeService;
        private readonly AppSettings _appSettings;
        private ITokenService _tokenService;

        public MasterAmendmentTypeController(IMasterAmendmentTypeService masterAmendmentTypeService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterAmendmentTypeService = masterAmendmentTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterAmendmentTypeVM> obj = await _masterAmendmentTypeService.GetAllData();

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = obj;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A missing editable flag is treated as false. Only true passes the caller's user id
            // to GetDataById; otherwise null is passed.
            if (editable == true)
            {
                responseHelper.Data = await _masterAmendmentTypeService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterAmendmentTypeService.GetDataById(id, null);
            }

            // A null result becomes an empty 204 response instead of an Ok wrapper.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = (int)HttpStatusCode.NoContent;
                responseHelper.Message = "Data not found";

                return NoContent();
            }

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";

            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The user id from the token is cast to int before it is passed to CancelEditingById.
            // The id is echoed back as Data.
            await _masterAmendmentTypeService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var model = new PaginationResult<ViewMasterAmendmentTypeVM>();

            // Any role other than AdminRoleText passes the caller's user id to the service; only
            // the admin role passes null.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                var customer = await _masterAmendmentTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
                model = customer;
            }
            else
            {
                var customer = await _masterAmendmentTypeService.GetAllDataByPagination(PageNumber, PageSize, null);
                model = customer;
            }

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = model;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterAmendmentTypeVM createMasterAmendmentTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (ModelState.IsValid == false)
            {
                // The body carries 424 while the HTTP status is 400 from BadRequest.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            // Only records that are both not deleted and active block a new Type, so an inactive
            // record with the same Type does not cause a conflict.
            if (await _masterAmendmentTypeService.Exists(x => x.Type == createMasterAmendmentTypeVM.Type
                                                     && x.IsDelete == false
                                                     && x.IsActive == true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterAmendmentTypeVM;

                return Conflict(responseHelper);
            }

            // Save is called as a separate step after Create. The response echoes the submitted
            // model, not the stored record.
            await _masterAmendmentTypeService.Create(createMasterAmendmentTypeVM, GetUserIdFromAccessToken());

            await _masterAmendmentTypeService.Save();

            responseHelper.Status = (int)HttpStatusCode.OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterAmendmentTypeVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterAmendmentTypeVM editMasterAmendmentTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Excluding the record's own Id lets an edit keep its current Type. Unlike Add, this
            // check also counts inactive records.
            if (await _masterAmendmentTypeService.Exists(x => x.Type == editMasterAmendmentTypeVM.Type
                                                     && x.Id != editMasterAmendmentTypeVM.Id
                                                     && x.IsDelete == false))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterAmendmentTypeVM;

                return Conflict(responseHelper);
            }

            ViewMasterAmendmentTypeVM responseHelperTemp = await _masterAmendmentTypeService.GetDataById(editMasterAmendmentTypeVM.Id, null);

            // && binds tighter than ||, so IsForceEdit == true lets the edit through even when the
            // record is missing or another user holds it. Otherwise the caller must be the user
            // recorded in EditingBy.
            if (responseHelperTemp != null && responseHelperTemp.EditingBy == GetUserIdFromAccessToken() || editMasterAmendmentTypeVM.IsForceEdit == true)
            {
                await _masterAmendmentTypeService.Modify(editMasterAmendmentTypeVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterAmendmentTypeVM;

                return Ok(responseHelper);
            }
            else
            {
                // A blocked edit still returns HTTP 200 and echoes the input, so clients must read
                // Message to tell it from a successful edit.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterAmendmentTypeVM;

                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values travel in one path segment, for example PUT api/MasterAmendmentType/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterAmendmentTypeService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            bool? success;
            // The service returns three outcomes: null gives 204 with no body, false gives 400 and
            // true gives 200.
            success = await _masterAmendmentTypeService.Delete(id);

            if (success == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";

                return NoContent();
            }
            else if (success == false)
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
