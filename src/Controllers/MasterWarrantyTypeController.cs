using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq.Expressions;
using static PeldaTec.Services.MasterWarrantyTypeService;

namespace PeldaTec.WebApi.Controllers
{

    /// <summary>
    /// TokenVerify is resolved through ServiceFilter, so it must be registered in the DI container
    /// or every action fails.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterWarrantyTypeController : BaseController<IMasterWarrantyTypeService>
    {
        private IMasterWarrantyTypeService _masterWarrantyTypeService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterWarrantyTypeController(IMasterWarrantyTypeService masterWarrantyTypeService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterWarrantyTypeService = masterWarrantyTypeService;
            _tokenService = tokenService;
            // Settings are read once per controller instance; AdminRoleText is compared against
            // the token role in GetAllByPagination.
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            responseHelper.Data = await _masterWarrantyTypeService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // Only when editable is true is the caller's user id passed on; a missing or false
            // flag reads without it.
            if (editable.HasValue && editable.Value)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterWarrantyTypeService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterWarrantyTypeService.GetDataById(id, null);
            }

            // A missing record gives 204 with an empty body instead of 404.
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
            var responseHelper = new ResponseHelper();

            // The token must carry a user id, since .Value throws InvalidOperationException on a
            // null one.
            await _masterWarrantyTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterWarrantyTypeVM> retVal = new PaginationResult<ViewMasterWarrantyTypeVM>();

            // Callers without the configured admin role see only rows scoped to their own user id,
            // while admins pass null and see every row.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                retVal = await _masterWarrantyTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                retVal = await _masterWarrantyTypeService.GetAllDataByPagination(PageNumber, PageSize, null);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = retVal;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterWarrantyTypeVM createMasterWarrantyTypeVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted records with the same Type block creation, so an inactive
            // or deleted Type can be reused.
            if (await _masterWarrantyTypeService.Exists(
                x => x.Type == createMasterWarrantyTypeVM.Type && !x.IsDelete && x.IsActive))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterWarrantyTypeVM;
                return Conflict(responseHelper);
            }

            // The new record is persisted only once Save runs after Create.
            await _masterWarrantyTypeService.Create(createMasterWarrantyTypeVM, GetUserIdFromAccessToken());
            await _masterWarrantyTypeService.Save();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterWarrantyTypeVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterWarrantyTypeVM editMasterWarrantyTypeVM)
        {
            var responseHelper = new ResponseHelper();


            // Unlike Add, inactive records also count as duplicates here; the record being edited
            // is excluded by Id.
            if (await _masterWarrantyTypeService.Exists(x => x.Type == editMasterWarrantyTypeVM.Type
            && x.Id != editMasterWarrantyTypeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterWarrantyTypeVM;
                return Conflict(responseHelper);
            }

            var getMasterTypeCategory = await _masterWarrantyTypeService.GetDataById(editMasterWarrantyTypeVM.Id, null);
            if (getMasterTypeCategory is not null)
            {
                // The edit goes through only for the user holding the edit lock, or when the
                // caller sets IsForceEdit to override it.
                if (getMasterTypeCategory.EditingBy == GetUserIdFromAccessToken() || editMasterWarrantyTypeVM.IsForceEdit == true)
                {
                    await _masterWarrantyTypeService.Modify(editMasterWarrantyTypeVM, GetUserIdFromAccessToken());
                    responseHelper.Status = StatusCodes.Status200OK;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterWarrantyTypeVM;
                }
                else
                {
                    // A lock held by another user still answers 200, so clients must read Message
                    // to tell a refusal from success.
                    responseHelper.Status = StatusCodes.Status200OK;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterWarrantyTypeVM;
                }
            }


            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values share one path segment, e.g. PUT api/MasterWarrantyType/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterWarrantyTypeService.ToogleStatus(id, isActive);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        // delete each record
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // The service result is three-way: null gives 204, false means the record is still
            // active and is refused with 400, and any other value counts as deleted.
            bool? IsError = await _masterWarrantyTypeService.Delete(id);
            if (IsError == null)
            {
                // NoContent() sends no body, so the status and message set here never reach the
                // client.
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (IsError == false)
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
