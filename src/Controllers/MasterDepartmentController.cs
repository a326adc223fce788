using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterDepartmentController : BaseController<IMasterDepartmentService>
    {
        private IMasterDepartmentService _masterDepartmentService;
        /// <summary>
        /// The global:: prefix is needed because, inside namespace PeldaTec, "Contracts" would
        /// resolve to PeldaTec.Contracts.
        /// </summary>
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterDepartmentController(IMasterDepartmentService masterDepartmentService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterDepartmentService = masterDepartmentService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var departments = await _masterDepartmentService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = departments;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an explicit editable=true passes the caller's user id to the service; false and
            // a missing value both pass null.
            if (editable.HasValue && editable.Value)
                responseHelper.Data = await _masterDepartmentService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterDepartmentService.GetDataById(id, null);
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends a bare 204 with no body, so the helper filled in above never
                // reaches the caller.
                return NoContent();
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Get Data Successfully";
                return Ok(responseHelper);
            }
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // .Value needs a user id from the token; without one this throws before the service is
            // called.
            await _masterDepartmentService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            // Both branches below replace this instance.
            var departments = new global::Entities.ViewModel.PaginationResult<ViewMasterDepartmentVM>();
            // Ordinal string comparison. Any role other than the configured admin text passes the
            // caller's id, and the admin role passes null.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                departments = await _masterDepartmentService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                departments = await _masterDepartmentService.GetAllDataByPagination(PageNumber, PageSize, null);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = departments;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(Entities.ViewModel.CreateMasterDepartmentVM createMasterDepartmentVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // With [ApiController], an invalid model is normally answered with a 400 before this
            // action runs. This branch is reached only if that behaviour is turned off. The body
            // then reports 424 while the HTTP status is 400.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // Only active, non-deleted rows count as duplicates here. Edit also counts inactive
            // ones.
            if (await _masterDepartmentService.Exists(x => x.Name == createMasterDepartmentVM.Name && !x.IsDelete && x.IsActive == true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterDepartmentVM;
                return Conflict(responseHelper);
            }
            else
            {
                await _masterDepartmentService.Create(createMasterDepartmentVM, GetUserIdFromAccessToken());
                await _masterDepartmentService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterDepartmentVM;
                return Ok(responseHelper);
            }
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(Entities.ViewModel.EditMasterDepartmentVM editMasterDepartmentVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Excluding the record's own Id lets an edit keep its current name.
            if (await _masterDepartmentService.Exists(x => x.Name == editMasterDepartmentVM.Name && x.Id != editMasterDepartmentVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterDepartmentVM;
                return Conflict(responseHelper);
            }
            else
            {
                var department = await _masterDepartmentService.GetDataById(editMasterDepartmentVM.Id, null);
                // Editing is allowed only to the user holding the record's edit mark, or when
                // IsForceEdit is set. The force flag skips the null check on department.
                if ((department != null && department.EditingBy == GetUserIdFromAccessToken()) || editMasterDepartmentVM.IsForceEdit == true)
                {
                    await _masterDepartmentService.Modify(editMasterDepartmentVM, GetUserIdFromAccessToken());
                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterDepartmentVM;
                    return Ok(responseHelper);
                }
                else
                {
                    // A lock conflict is still sent as HTTP 200, so clients must tell it apart by
                    // the message.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterDepartmentVM;
                    return Ok(responseHelper);
                }
            }
        }

        /// <summary>
        /// Both values sit in one path segment, e.g. PUT api/MasterDepartment/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterDepartmentService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service returns one of three results. Null means not found (204), false means
            // the record is still active (400), and true means it was deleted (200).
            var response = await _masterDepartmentService.Delete(id);
            if (response == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (response == false)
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
