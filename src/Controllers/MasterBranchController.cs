using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Contracts.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterBranchController : BaseController<IMasterBranchService>
    {
        private IMasterBranchService _masterBranchService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterBranchController(IMasterBranchService masterBranchService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterBranchService = masterBranchService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> GetAlls(bool isEmployeerWise = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            List<ViewBranchVM> masterRegions = new List<ViewBranchVM>();

            // Uses non-short-circuit &, so the role is read from the token even when
            // isEmployeerWise is false. Results are limited to the caller's user id only for a
            // non-admin caller who asks for employee-wise data; otherwise every branch is
            // returned.
            if ((GetUserRoleFromAccessToken() != _appSettings.AdminRoleText) & isEmployeerWise)
                masterRegions = await _masterBranchService.GetAllData(GetUserIdFromAccessToken());
            else
                masterRegions = await _masterBranchService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterRegions;
            return Ok(responseHelper);
        }
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // A null editable counts as false. Only editable reads pass the caller's id to the
            // service.
            if (editable == true)
                responseHelper.Data = await _masterBranchService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterBranchService.GetDataById(id);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty 204 body, so the helper fields set above never reach
                // the client.
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("GetByRegionIds")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByRegionIds([FromQuery] int[] regionIds)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // GetDataByRegionIds is synchronous; Task.FromResult only wraps its result so it can
            // be awaited. A missing query parameter binds as an empty array.
            var masterBranches = await Task.FromResult(_masterBranchService.GetDataByRegionIds(regionIds));
            if (masterBranches == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = masterBranches;
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterBranches;
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Passes the caller's id so the service can end that user's editing of this record.
            await _masterBranchService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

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

            var masterBranches = new PaginationResult<ViewBranchVM>();

            // Non-admin callers always get only the pages tied to their own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                masterBranches = await _masterBranchService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                masterBranches = await _masterBranchService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterBranches;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateBranchVM createBranchVM)
        {

            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The helper carries 424, but the HTTP status sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // A name counts as a duplicate only within the same region and only among active,
            // non-deleted branches.
            var isExists = await _masterBranchService.Exists(m=>m.Name==createBranchVM.Name && m.MasterRegionId==createBranchVM.MasterRegionId && m.IsDelete!=true && m.IsActive==true);
            if (isExists)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createBranchVM;
                return Conflict(responseHelper);
            }
            await _masterBranchService.Create(createBranchVM, GetUserIdFromAccessToken());

            await _masterBranchService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createBranchVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditBranchVM editBranchVM)
        {

            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive and excludes the record being
            // edited, so renaming to an inactive branch's name in the same region conflicts.
            var isExists = await _masterBranchService.Exists(m => m.Name == editBranchVM.Name && m.MasterRegionId == editBranchVM.MasterRegionId && m.Id != editBranchVM.Id && m.IsDelete != true);
            if (isExists)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editBranchVM;
                return Conflict(responseHelper);
            }

            var existingData =await _masterBranchService.GetDataById(editBranchVM.Id);
            
            // The edit goes through if the caller is the user recorded in EditingBy, or if
            // IsForceEdit is true. IsForceEdit bypasses the check even when no record with that Id
            // was found.
            if((existingData != null && existingData.EditingBy== GetUserIdFromAccessToken()) || editBranchVM.IsForceEdit==true)
            {
                await _masterBranchService.Modify(editBranchVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editBranchVM;
            }
            else { 
                // A refused edit still answers HTTP 200, so clients must read Message to tell it
                // apart from a successful edit.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editBranchVM;
            }
            return Ok(responseHelper);
        }
        /// <summary>
        /// Both values come from one path segment, for example PUT api/MasterBranch/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterBranchService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A null result means the branch was not found, false means it is still active, and
            // true means it was deleted.
            var isDeleted = await _masterBranchService.Delete(id);

            if (isDeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (!isDeleted.Value)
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
