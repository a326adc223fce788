using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCategoryController : BaseController<IMasterCategoryService>
    {

        private IMasterCategoryService _masterCategoryService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterCategoryController(IMasterCategoryService masterCategoryService,
            ITokenService tokenService,
            IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterCategoryService = masterCategoryService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterCategoryService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A missing or null editable is treated as false. Only editable=true sends the
            // caller's user id to the service; otherwise null is passed.
            if (editable.HasValue && editable.Value == true)
            {
                responseHelper.Data = await _masterCategoryService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterCategoryService.GetDataById(id, null);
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
            ResponseHelper responseHelper = new ResponseHelper();
            // The token must carry a user id, because calling .Value on a null int? throws
            // InvalidOperationException.
            await _masterCategoryService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            PaginationResult<ViewMasterCategoryVM> response = new PaginationResult<ViewMasterCategoryVM>();
            // Callers whose role equals AdminRoleText pass a null user filter. Every other role
            // passes its own user id to the service.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                response = await _masterCategoryService
                    .GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                response = await _masterCategoryService
                    .GetAllDataByPagination(PageNumber, PageSize, null);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCategoryVM createMasterCategoryVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The duplicate check counts only active, non-deleted records, so an inactive or
            // deleted record with the same name does not block creation.
            if (ModelState.IsValid)
            {
                // code to check data already exist or not.
                var isDataExist = await _masterCategoryService
                    .Exists(
                        x => (x.Name == createMasterCategoryVM.Name)
                        && !(x.IsDelete)
                        && (x.IsActive == true)
                    );

                //if record exist
                if (isDataExist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterCategoryVM;
                    return Conflict(responseHelper);
                }

                // The record counts as created only after both Create and Save have completed, and
                // only then does the success response go out.
                await _masterCategoryService.Create(createMasterCategoryVM, GetUserIdFromAccessToken());
                await _masterCategoryService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterCategoryVM;
                return Ok(responseHelper);
            }
            responseHelper.Status = 424;
            responseHelper.Message = "Failed request";

            return BadRequest(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCategoryVM editMasterCategoryVM)
        {
            // The duplicate check leaves out the record's own Id, so saving it under its current
            // name is allowed. Unlike Add, it does not filter on IsActive, so an inactive,
            // non-deleted record with the same name also blocks the rename.
            ResponseHelper responseHelper = new ResponseHelper();

                // code to check data already exist or not.
                var isDataExist = await _masterCategoryService
                    .Exists(
                        x => (x.Name == editMasterCategoryVM.Name)
                        && (x.Id != editMasterCategoryVM.Id)
                        && !(x.IsDelete)
                    );

                //if record exist
                if (isDataExist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = editMasterCategoryVM;
                    return Conflict(responseHelper);
                }
            var dataItem = await _masterCategoryService.GetDataById(editMasterCategoryVM.Id, null);
                
                // The update runs only when the caller holds the edit lock (EditingBy equals the
                // token's user id) or the request sets IsForceEdit. A forced edit goes ahead even
                // when no record with that Id was found.
                if ((dataItem != null && dataItem.EditingBy == GetUserIdFromAccessToken())
                    || editMasterCategoryVM.IsForceEdit == true)
                {
                    await _masterCategoryService.Modify(editMasterCategoryVM, GetUserIdFromAccessToken());
                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterCategoryVM;
                    return Ok(responseHelper);
                }
                else
                {
                    // A refused edit still answers HTTP 200, so clients must read Message to tell
                    // it apart from a successful edit.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterCategoryVM;
                    return Ok(responseHelper);
                }
        }

        /// <summary>
        /// The id and the flag share one path segment, for example PUT api/MasterCategory/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterCategoryService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var isDeleted = await _masterCategoryService.Delete(id);

            // Delete returns three kinds of result. Null gives 204 with no body, false gives 400,
            // and true gives 200.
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
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully deleted";

                return Ok(responseHelper);
            }
        }

    }
}
