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
using Swashbuckle.AspNetCore.Annotations;
using System;
using System.Net;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
  /// <summary>
  /// CRUD endpoints under api/MasterAttachmentType; every action requires the TokenVerify filter,
  /// and user id and role come from the access token.
  /// </summary>
  [ApiController]
  [Route("api/[controller]")]
  public class MasterAttachmentTypeController : BaseController<IMasterAttachmentTypeService>
  {
    private IMasterAttachmentTypeService _masterAttachmentTypeService;
    private ITokenService _tokenService;
    private readonly AppSettings _appSettings;
    public MasterAttachmentTypeController(IMasterAttachmentTypeService masterAttachmentTypeService,
              ITokenService tokenService,
              IOptions<AppSettings> appSettings)
    {
      _appSettings = appSettings.Value;
      _masterAttachmentTypeService = masterAttachmentTypeService;
      _tokenService = tokenService;
    }

    [HttpGet("getalls")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetAlls()
    {
      var responseHelper = new ResponseHelper();

      var outputdata = await _masterAttachmentTypeService.GetAllData();

      responseHelper.Status = (int)HttpStatusCode.OK;
      responseHelper.Message = "Get Data Successfully";
      responseHelper.Data = outputdata;
      return Ok(responseHelper);
    }

    [HttpGet("{id}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetById(int id, bool? editable = false)
    {
      var responseHelper = new ResponseHelper();

      // Null and false both take the read path without a user id.
      if (editable == true)
        responseHelper.Data = await _masterAttachmentTypeService.GetDataById(id, GetUserIdFromAccessToken());
      else
        responseHelper.Data = await _masterAttachmentTypeService.GetDataById(id);

      // NoContent sends no body, so the status and message set here never reach the client.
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
      var responseHelper = new ResponseHelper();
      // Value throws InvalidOperationException if the token yields no user id, so this endpoint
      // fails rather than cancel editing for nobody.
      await _masterAttachmentTypeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

      responseHelper.Status = 200;
      responseHelper.Message = "Success";
      responseHelper.Data = id;
      return Ok(responseHelper);
    }

    [HttpGet("GetAllByPagination")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
    {
      var responseHelper = new ResponseHelper();

      var output = new PaginationResult<ViewMasterAttachmentTypeVM>();

      // Role comparison is ordinal and case-sensitive; only the exact admin role text sees all
      // rows, and everyone else gets rows filtered by their user id.
      if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
        output = await _masterAttachmentTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
      else
        output = await _masterAttachmentTypeService.GetAllDataByPagination(PageNumber, PageSize);
      responseHelper.Status = (int)HttpStatusCode.OK;
      responseHelper.Message = "Get Data Successfully";
      responseHelper.Data = output;
      return Ok(responseHelper);
    }

    [HttpPost]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> Add(CreateMasterAttachmentTypeVM createMasterAttachmentTypeVM)
    {
      var responseHelper = new ResponseHelper();
      // With [ApiController], invalid models are normally rejected with 400 before this runs, so
      // this branch is hit only if that automatic response is turned off.
      if (!ModelState.IsValid)
      {
        responseHelper.Status = (int)HttpStatusCode.FailedDependency;
        responseHelper.Message = "Failed request";
        return BadRequest(responseHelper);
      }

      // Only active, non-deleted rows with the same Type count as duplicates; an inactive one does
      // not block creation.
      var exists = await _masterAttachmentTypeService.Exists(x => x.Type == createMasterAttachmentTypeVM.Type && !x.IsDelete && x.IsActive == true);

      if (exists)
      {
        responseHelper.Status = (int)HttpStatusCode.Conflict;
        responseHelper.Message = "Data already exist";
        responseHelper.Data = createMasterAttachmentTypeVM;
        return Conflict(responseHelper);
      }

      await _masterAttachmentTypeService.Create(createMasterAttachmentTypeVM, GetUserIdFromAccessToken());
      await _masterAttachmentTypeService.Save();

      responseHelper.Status = (int)HttpStatusCode.OK;
      responseHelper.Message = "Record successfully created";
      responseHelper.Data = createMasterAttachmentTypeVM;

      return Ok(responseHelper);
    }

    [HttpPut]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> Edit(EditMasterAttachmentTypeVM editMasterAttachmentTypeVM)
    {
      var responseHelper = new ResponseHelper();

      // Unlike Add, this duplicate check also counts inactive rows, and it excludes the record
      // being edited.
      var existingData = await _masterAttachmentTypeService.Exists(x => x.Type == editMasterAttachmentTypeVM.Type 
               && x.Id != editMasterAttachmentTypeVM.Id && !x.IsDelete);

      if (existingData)
      {
        responseHelper.Status = (int)HttpStatusCode.Conflict;
        responseHelper.Message = "Data already exist";
        responseHelper.Data = editMasterAttachmentTypeVM;
        return Conflict(responseHelper);
      }

      var existingDetails = await _masterAttachmentTypeService.GetDataById(editMasterAttachmentTypeVM.Id, null);
      // The edit goes through if the caller is the recorded editor (EditingBy) or IsForceEdit is
      // true; force edit proceeds even when no record was found.
      if ((existingDetails != null && existingDetails.EditingBy == GetUserIdFromAccessToken()) || editMasterAttachmentTypeVM.IsForceEdit == true)
      {
        await _masterAttachmentTypeService.Modify(editMasterAttachmentTypeVM, GetUserIdFromAccessToken());

        responseHelper.Status = (int)HttpStatusCode.OK;
        responseHelper.Message = "Record successfully edited";
        responseHelper.Data = editMasterAttachmentTypeVM;
        return Ok(responseHelper);
      }
      else
      {
        // A refusal still returns HTTP 200, so clients can tell it apart from success only by
        // Message.
        responseHelper.Status = (int)HttpStatusCode.OK;
        responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
        responseHelper.Data = editMasterAttachmentTypeVM;
        return Ok(responseHelper);
      }

    }

    /// <summary>
    /// Both values sit in one path segment, for example PUT api/MasterAttachmentType/5,true.
    /// </summary>
    [HttpPut("{id},{isActive}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> ToogleStatus(int id, bool isActive)
    {
      var responseHelper = new ResponseHelper();

      await _masterAttachmentTypeService.ToogleStatus(id, isActive);

      responseHelper.Status = 200;
      responseHelper.Message = "Success";
      return Ok(responseHelper);
    }

    [HttpDelete("{id}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> Delete(int id)
    {
      var responseHelper = new ResponseHelper();

      // Delete returns null when nothing was found (204), false when the record is still active
      // (400), and true on success (200).
      var output = await _masterAttachmentTypeService.Delete(id);

      if (output == null)
      {
        responseHelper.Status = 204;
        responseHelper.Message = "No Content";
        return NoContent();
      }

      else if (output == false)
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
