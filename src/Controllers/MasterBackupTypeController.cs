using System.Linq.Expressions;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs behind the TokenVerify filter, and results are wrapped in a ResponseHelper
    /// envelope.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterBackupTypeController : BaseController<IMasterBackupTypeService>
    {
        private IMasterBackupTypeService _masterBackupTypeService;
        private global::Contracts.Common.ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterBackupTypeController(IMasterBackupTypeService masterBackupTypeService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            // Settings are read once per controller instance; the admin role text comes from here.
            _appSettings = appSettings.Value;
            _masterBackupTypeService = masterBackupTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterBackupTypeVM> masterBackupTypeVMs;

            masterBackupTypeVMs = await _masterBackupTypeService.GetAllData();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterBackupTypeVMs;

            return Ok(responseHelper);
        }


        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only editable == true passes the caller's id to the lookup. Both null and false take
            // the plain lookup.
            if (editable == true)
            {
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterBackupTypeService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterBackupTypeService.GetDataById(id);
            }

            // NoContent sends no body, so the status and message set just before are never
            // returned.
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
            // GetUserIdFromAccessToken is nullable here, so .Value throws
            // InvalidOperationException when the token carries no user id.
            await _masterBackupTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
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
            var data = new global::Entities.ViewModel.PaginationResult<ViewMasterBackupTypeVM>();
            // The role is matched by exact string against the configured admin text. Non-admins
            // get only pages scoped to their own id, and admins see everything.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterBackupTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data =  await _masterBackupTypeService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }


        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add([FromBody] CreateMasterBackupTypeVM createMasterBackupTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // A create conflicts only with a row that has the same Type and ShortName and is both
            // not deleted and active.
            if (await _masterBackupTypeService.Exists(x => x.Type == createMasterBackupTypeVM.Type && x.ShortName == createMasterBackupTypeVM.ShortName && x.IsDelete == false && x.IsActive == true))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterBackupTypeVM;
                return Conflict(responseHelper);
            }

            await _masterBackupTypeService.Create(createMasterBackupTypeVM, GetUserIdFromAccessToken());
            // Create alone does not persist the record; Save commits it.
            await _masterBackupTypeService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterBackupTypeVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit([FromBody] EditMasterBackupTypeVM editMasterBackupTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Duplicates here exclude the record's own Id and deleted rows. Unlike Add, inactive
            // rows also count, so an inactive twin blocks an edit but not a create.
            if (await _masterBackupTypeService.Exists(x => x.Type == editMasterBackupTypeVM.Type && x.ShortName == editMasterBackupTypeVM.ShortName && x.Id != editMasterBackupTypeVM.Id && x.IsDelete == false))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterBackupTypeVM;
                return Conflict(responseHelper);
            }

            var dataInDb= await _masterBackupTypeService.GetDataById(editMasterBackupTypeVM.Id);

            // Edit goes ahead only if the caller holds the record's edit lock (EditingBy equals
            // the caller's id) or the request sets IsForceEdit. A forced edit proceeds even when
            // no record was found for the id.
            if((dataInDb != null && dataInDb.EditingBy == GetUserIdFromAccessToken()) || editMasterBackupTypeVM.IsForceEdit==true)
            {
                await _masterBackupTypeService.Modify(editMasterBackupTypeVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterBackupTypeVM;
                return Ok(responseHelper);

            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterBackupTypeVM;
                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Both values sit in one path segment, e.g. PUT api/MasterBackupType/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterBackupTypeService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var isDeleted = await _masterBackupTypeService.Delete(id);

            // Delete reports three outcomes: null means nothing to delete (204 with an empty
            // body), false means the record is still active, and true means it was deleted.
            if (isDeleted is null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }

            if (!(bool)isDeleted)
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
