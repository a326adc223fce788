using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Threading.Tasks;
using Contracts.Common;
using Entities.ViewModel;
using Contract.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Endpoints for master document types. Every action runs behind the TokenVerify filter.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MasterDocumentTypeController : BaseController<IMasterDocumentTypeService>
    {
        private IMasterDocumentTypeService _masterDocumentTypeService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings = default;

        public MasterDocumentTypeController(IMasterDocumentTypeService masterDocumentTypeService,
           ITokenService tokenService,
           IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterDocumentTypeService = masterDocumentTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var data = (await _masterDocumentTypeService.GetAllData()).ToList();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only an explicit true passes the caller's user id to the service. Null and false
            // both take the plain lookup.
            if (editable == true)
            {
                var userIdToVerify = GetUserIdFromAccessToken();

                responseHelper.Data = await _masterDocumentTypeService.GetDataById(id, userIdToVerify);
            }
            else
            {
                responseHelper.Data = await _masterDocumentTypeService.GetDataById(id);
            }

            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                // NoContent() sends an empty body, so the status and message set just above never
                // reach the client.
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

           
            // `.Value` throws InvalidOperationException when no user id can be read from the
            // access token.
            await _masterDocumentTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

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

            PaginationResult<ViewMasterDocumentTypeVM> dataResult = new PaginationResult<ViewMasterDocumentTypeVM>();
            // Callers whose role text differs from AdminRoleText get results scoped to their own
            // user id. The string comparison is exact and case-sensitive.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                dataResult = await _masterDocumentTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                dataResult = await _masterDocumentTypeService.GetAllDataByPagination(PageNumber, PageSize);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = dataResult;

            return Ok(responseHelper);
       }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterDocumentTypeVM createMasterDocumentTypeVM)
        {   
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body carries 424 while the HTTP status is 400.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            // Only active, non-deleted rows count as duplicates here, so a new row may reuse the
            // Type of an inactive or deleted one.
            if (await _masterDocumentTypeService.Exists(x => x.Type == createMasterDocumentTypeVM.Type && (!x.IsDelete && x.IsActive == true)))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = $"{"Data"} already exist";
                responseHelper.Data = createMasterDocumentTypeVM;
                return Conflict(responseHelper);
            }

            await _masterDocumentTypeService.Create(createMasterDocumentTypeVM, GetUserIdFromAccessToken());
            // Create alone does not persist the row; Save commits it before success is reported.
            await _masterDocumentTypeService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = $"Record successfully created";
            responseHelper.Data = createMasterDocumentTypeVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterDocumentTypeVM editMasterDocumentTypeVM)
        {            
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this ignores IsActive, so an inactive row with the same Type blocks the
            // rename. The record's own Id is excluded so it can keep its Type.
            if (await _masterDocumentTypeService.Exists(x => x.Type == editMasterDocumentTypeVM.Type && x.Id != editMasterDocumentTypeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = $"{"Data"} already exist";
                responseHelper.Data = editMasterDocumentTypeVM;
                return Conflict(responseHelper);
            }

            var fetchData = await _masterDocumentTypeService.GetDataById(editMasterDocumentTypeVM.Id);

            // The edit goes through when the caller's user id matches EditingBy on the stored
            // record, or whenever IsForceEdit is true. A forced edit skips the lookup result
            // entirely, even when no record was found.
            if ((fetchData != null && fetchData.EditingBy == GetUserIdFromAccessToken()) || editMasterDocumentTypeVM.IsForceEdit == true)
            {
                await _masterDocumentTypeService.Modify(editMasterDocumentTypeVM, GetUserIdFromAccessToken());

                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterDocumentTypeVM;

                return Ok(responseHelper);
            }

            // A refused edit still answers HTTP 200 and echoes the input, so clients can tell a
            // refusal from a success only by the message.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterDocumentTypeVM;
            return Ok(responseHelper);
        }

        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterDocumentTypeService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var result = await _masterDocumentTypeService.Delete(id);

            // Delete reports three outcomes: null means nothing was found (204), false means the
            // record is still active and was kept (400), and true means it was deleted (200).
            if (result == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (!result.Value)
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
