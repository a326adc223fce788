#nullable disable
using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for master OA failure records. Every action runs the TokenVerify filter, and
    /// each response body is a ResponseHelper whose Status field is set by hand.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterOAFailureController : BaseController<IMasterOAFailureService>
    {
        private IMasterOAFailureService _masterOAFailureService;

        private ResponseHelper responseHelper;

        private readonly AppSettings _appSettings;

        public MasterOAFailureController(IMasterOAFailureService masterOAFailureService, ITokenService tokenService, IOptions<AppSettings> appSettings) : base(tokenService)
        {
            this._appSettings = appSettings.Value;
            _masterOAFailureService = masterOAFailureService;
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("getalls")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var dataList = await _masterOAFailureService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dataList;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // A null or false editable takes the plain lookup. Only true passes the caller's user
            // id to the service.
            if (editable.HasValue && editable.Value)
                responseHelper.Data = await _masterOAFailureService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterOAFailureService.GetDataById(id);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty body, so the Status and Message set above never reach
                // the client.
                return NoContent();
            }
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Success";
                return Ok(responseHelper);
            }
        }

        [HttpGet("cancelEditing/{id}")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();
            await _masterOAFailureService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterOAFailureVM> paginationResult = new PaginationResult<ViewMasterOAFailureVM>();

            // This is an exact string match against the configured admin role text. Admin callers
            // get every record; all other callers get results scoped to their own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                paginationResult = await _masterOAFailureService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                paginationResult = await _masterOAFailureService.GetAllDataByPagination(PageNumber, PageSize);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = paginationResult;
            return Ok(responseHelper);
        }

        [HttpPost("Add")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterOAFailureVM createMasterOAFailureVM)
        {
            var responseHelper = new ResponseHelper();

            // The body Status is 424, but the HTTP status is 400.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = ModelException.Errors(ModelState);
                return BadRequest(responseHelper);
            }
            else
            {
                // Only non-deleted, active records with the same Type count as duplicates. An
                // inactive record with that Type does not block creation.
                if (await _masterOAFailureService.Exists(x => x.Type == createMasterOAFailureVM.Type && !x.IsDelete && x.IsActive))
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterOAFailureVM;
                    return Conflict(responseHelper);
                }
                else
                {
                    await _masterOAFailureService.Create(createMasterOAFailureVM, GetUserIdFromAccessToken());
                    await _masterOAFailureService.Save();

                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully created";
                    responseHelper.Data = createMasterOAFailureVM;
                    return Ok(responseHelper);
                }
            }
        }

        [HttpPut]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterOAFailureVM editMasterOAFailureVM)
        {
            var responseHelper = new ResponseHelper();

            // The current record's own Id is excluded. Any other non-deleted record with the same
            // Type blocks the edit, whether or not it is active.
            if (await _masterOAFailureService.Exists(x => x.Type == editMasterOAFailureVM.Type && !x.IsDelete && x.Id != editMasterOAFailureVM.Id))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterOAFailureVM;
                return Conflict(responseHelper);

            }
            else
            {
                var data = await _masterOAFailureService.GetDataById(editMasterOAFailureVM.Id);

                // The change goes through only if the record's EditingBy matches the caller or
                // IsForceEdit is true. A missing record with IsForceEdit true still reaches
                // Modify.
                if ((data != null && data.EditingBy == GetUserIdFromAccessToken()) || editMasterOAFailureVM.IsForceEdit == true)
                {
                    await _masterOAFailureService.Modify(editMasterOAFailureVM, GetUserIdFromAccessToken());

                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterOAFailureVM;
                    return Ok(responseHelper);
                }

                else
                {
                    // A refused edit still returns HTTP 200 and Status 200, so clients must read
                    // Message to tell it apart from success.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterOAFailureVM;
                    return Ok(responseHelper);
                }
            }
        }

        /// <summary>
        /// Id and flag share one path segment, separated by a comma, e.g. PUT
        /// api/MasterOAFailure/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();

            await _masterOAFailureService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [Microsoft.AspNetCore.Mvc.ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            bool? issuccess = await _masterOAFailureService.Delete(id);

            // The service result has three states: null gives 204 with an empty body, false gives
            // 400 because the record is active, and true gives 200.
            if (issuccess == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (issuccess == false)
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
