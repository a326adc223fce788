using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Contract.Common;
using Contracts.Common;
using PeldaTec.Entities.Models;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for cost-of-disassembly master records; every action runs the TokenVerify
    /// filter before its body.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterCostOfDisassemblyController : BaseController<IMasterCostOfDisassemblyService>
    {
        private IMasterCostOfDisassemblyService _masterCostOfDisassemblyService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterCostOfDisassemblyController(IMasterCostOfDisassemblyService masterCostOfDisassemblyService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            // The settings value is read once here and kept for the controller's lifetime.
            _appSettings = appSettings.Value;
            _masterCostOfDisassemblyService = masterCostOfDisassemblyService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterCostOfDisassemblyVM> masterCostOfDisassemblyList = await _masterCostOfDisassemblyService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterCostOfDisassemblyList;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A null editable is handled like false, so the caller's user id is passed only when
            // editable is true.
            if (editable == true)
            {
                responseHelper.Data = await _masterCostOfDisassemblyService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                responseHelper.Data = await _masterCostOfDisassemblyService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends no body, so the status and message set on the helper are never
                // returned.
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
            // Value throws InvalidOperationException when the token yields no user id.
            await _masterCostOfDisassemblyService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            PaginationResult<ViewMasterCostOfDisassemblyVM> masterCostOfDisassemblyList = new PaginationResult<ViewMasterCostOfDisassemblyVM>();
            // Any role whose text differs from AdminRoleText sees only records filtered by its own
            // user id; the admin role sees all.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                masterCostOfDisassemblyList = await _masterCostOfDisassemblyService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                masterCostOfDisassemblyList = await _masterCostOfDisassemblyService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterCostOfDisassemblyList;
            return Ok(responseHelper);
        }
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterCostOfDisassemblyVM createMasterCostOfDisassemblyVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body carries status 424 while the HTTP status sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted records block a name, so an inactive record may share it
            // with a new one.
            if (await _masterCostOfDisassemblyService.Exists(x => x.Name == createMasterCostOfDisassemblyVM.Name && !x.IsDelete && x.IsActive))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterCostOfDisassemblyVM;
                return Conflict(responseHelper);
            }
            // Create only stages the record; it is stored by the following Save call.
            await _masterCostOfDisassemblyService.Create(createMasterCostOfDisassemblyVM, GetUserIdFromAccessToken());
            await _masterCostOfDisassemblyService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterCostOfDisassemblyVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterCostOfDisassemblyVM editMasterCostOfDisassemblyVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The duplicate-name check skips the record being edited and, unlike Add, also counts
            // inactive records.
            if (await _masterCostOfDisassemblyService.Exists(x => x.Name == editMasterCostOfDisassemblyVM.Name
            && x.Id != editMasterCostOfDisassemblyVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterCostOfDisassemblyVM;
                return Conflict(responseHelper);
            }

            var masterCostOfDisassemblyVM = await _masterCostOfDisassemblyService.GetDataById(editMasterCostOfDisassemblyVM.Id);
            // Proceeds only when the caller is the record's current editor, or when IsForceEdit is
            // true; IsForceEdit skips the check even if no record was found for the Id.
            if ((masterCostOfDisassemblyVM != null && masterCostOfDisassemblyVM.EditingBy == GetUserIdFromAccessToken()) || editMasterCostOfDisassemblyVM.IsForceEdit == true)
            {
                await _masterCostOfDisassemblyService.Modify(editMasterCostOfDisassemblyVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterCostOfDisassemblyVM;
                return Ok(responseHelper);
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterCostOfDisassemblyVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values sit in one path segment separated by a comma, e.g. PUT
        /// api/MasterCostOfDisassembly/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterCostOfDisassemblyService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Delete reports three outcomes: null when the record is missing, false when it is
            // still active, true when deleted.
            var isSuccess = await _masterCostOfDisassemblyService.Delete(id);

            if(isSuccess == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (isSuccess == false)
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
