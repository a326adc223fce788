using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD, paging and edit-lock endpoints for sub attachment types under
    /// api/MasterSubAttachmentType. Every action is gated by the TokenVerify filter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterSubAttachmentTypeController : BaseController<IMasterSubAttachmentTypeService>
    {
        private IMasterSubAttachmentTypeService? _masterSubAttachmentTypeService;
        private readonly global::Contracts.Common.ITokenService? _tokenService;
        private readonly AppSettings _appSettings;
        public MasterSubAttachmentTypeController(IMasterSubAttachmentTypeService masterSubAttachmentTypeService, global::Contracts.Common.ITokenService tokenService,
           IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterSubAttachmentTypeService = masterSubAttachmentTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper res = new ResponseHelper();
            res.Status = 200;
            res.Message = "Get Data Successfully";
            res.Data = await _masterSubAttachmentTypeService.GetAllData();
            return Ok(res);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper res = new ResponseHelper();
            // Null and false both take the plain lookup. Only true passes the caller's id so the
            // lookup is tied to that user.
            if (editable == true)
            {
                res.Data = await _masterSubAttachmentTypeService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
            {
                res.Data = await _masterSubAttachmentTypeService.GetDataById(id);
            }
            if (res.Data == null)
            {
                res.Status = 204;
                res.Message = "Data not found";
                // A 204 response carries no body, so the message set above is not sent.
                return NoContent();
            }
            res.Status = 200;
            res.Message = "Get Data Successfully";
            return Ok(res);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper res = new ResponseHelper();
            // Releases the caller's edit lock on the record. The response echoes the id.
            await _masterSubAttachmentTypeService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            res.Status = 200;
            res.Message = "Success";
            res.Data = id;
            return Ok(res);
        }

        [HttpGet]
        [Route("GetByAttachmentTypeId")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByAttachmentTypeId([FromQuery] int attachmentTypeId)
        {
            ResponseHelper res = new ResponseHelper();
            // The service call is synchronous, and Task.FromResult only wraps its result.
            var filters = await Task.FromResult(_masterSubAttachmentTypeService.GetDataByAttachmentTypeId(attachmentTypeId));
            // Return error response if filter not found.
            if (filters == null)
            {
                res.Status = 204;
                res.Message = "Data not found";
                res.Data = filters;
                return NoContent();
            }
            res.Status = 200;
            res.Message = "Get Data Successfully";
            res.Data = filters;
            return Ok(res);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper res = new ResponseHelper();
            var rows = new global::Entities.ViewModel.PaginationResult<ViewMasterSubAttachmentTypeVM>();
            // Users whose role text is not exactly AdminRoleText get pages scoped to their own
            // user id. Admins get every row.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                rows = await _masterSubAttachmentTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                rows = await _masterSubAttachmentTypeService.GetAllDataByPagination(PageNumber, PageSize);
            res.Status = 200;
            res.Message = "Get Data Successfully";
            res.Data = rows;
            return Ok(res);

        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterSubAttachmentTypeVM createMasterSubAttachmentTypeVM)
        {
            ResponseHelper res = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status is 400.
                res.Status = 424;
                res.Message = "Failed request";
                return BadRequest(res);
            }
            // Only active, non-deleted rows with the same Type count as a duplicate here.
            var exists = await _masterSubAttachmentTypeService.Exists(x => x.Type == createMasterSubAttachmentTypeVM.Type && !x.IsDelete && x.IsActive==true);
            if (exists)
            {
                res.Status = 409;
                res.Message = "Data already exist";
                res.Data = createMasterSubAttachmentTypeVM;
                return Conflict(res);
            }
            await _masterSubAttachmentTypeService.Create(createMasterSubAttachmentTypeVM, GetUserIdFromAccessToken());
            // Save follows Create so the new row is persisted within this request.
            await _masterSubAttachmentTypeService.Save();
            res.Status = 200;
            res.Message = "Record successfully created";
            res.Data = createMasterSubAttachmentTypeVM;
            return Ok(res);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterSubAttachmentTypeVM editMasterSubAttachmentTypeVM)
        {
            ResponseHelper res = new ResponseHelper();
            // The duplicate check skips this record and deleted rows, but unlike Add it also
            // counts inactive rows.
            var exists = await _masterSubAttachmentTypeService.Exists(x => x.Type == editMasterSubAttachmentTypeVM.Type && x.Id != editMasterSubAttachmentTypeVM.Id && !x.IsDelete);
            if (exists)
            {
                res.Status = 409;
                res.Message = "Data already exist";
                res.Data = editMasterSubAttachmentTypeVM;
                return Conflict(res);
            }
            var getRowById = await _masterSubAttachmentTypeService.GetDataById(editMasterSubAttachmentTypeVM.Id);
            // Editing requires the caller to hold the record's edit lock (EditingBy equals their
            // user id), unless IsForceEdit is true. With IsForceEdit true, Modify runs even when
            // no row was found by Id.
            if ((getRowById != null && getRowById.EditingBy == GetUserIdFromAccessToken()) || editMasterSubAttachmentTypeVM.IsForceEdit == true)
            {
                await _masterSubAttachmentTypeService.Modify(editMasterSubAttachmentTypeVM, GetUserIdFromAccessToken());
                res.Status = 200;
                res.Message = "Record successfully edited";
                res.Data = editMasterSubAttachmentTypeVM;
                return Ok(res);
            }
            // A refused edit still returns HTTP 200, so clients have to read the message to tell
            // it apart from a successful edit.
            res.Status = 200;
            res.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            res.Data = editMasterSubAttachmentTypeVM;
            return Ok(res);
        }

        /// <summary>
        /// Id and flag share one segment, e.g. PUT api/MasterSubAttachmentType/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper res = new ResponseHelper();
            await _masterSubAttachmentTypeService.ToogleStatus(id, isActive);
            res.Status = 200;
            res.Message = "Success";
            return Ok(res);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper res = new ResponseHelper();
            var result = await _masterSubAttachmentTypeService.Delete(id);

            if (result == null)
            {
                res.Status = 204;
                res.Message = "No Content";
                return NoContent();
            }

            // Delete yields null when the record is not found (204), false when it is refused as
            // active (400), and true when it is deleted (200).
            if (!result.Value)
            {
                res.Status = 400;
                res.Message = "Active record cannot be deleted";

                return BadRequest(res);
            }

            res.Status = 200;
            res.Message = "Record successfully deleted";
            return Ok(res);
        }
    }
}
