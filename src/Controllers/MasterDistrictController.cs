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


namespace PeldaTec.WebApi.Controllers;

/// <summary>
/// Routed at api/MasterDistrict. Every action is guarded by the TokenVerify filter, so the caller's
/// user id and role come from the access token.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class MasterDistrictController : BaseController<IMasterDistrictService>
{
    private IMasterDistrictService _masterDistrictService;
    private ITokenService _tokenService;
    private readonly AppSettings _appSettings;

    public MasterDistrictController(IMasterDistrictService masterDistrictService, ITokenService tokenService, IOptions<AppSettings> appSettings)
    {
        _masterDistrictService = masterDistrictService;
        _tokenService = tokenService;
        _appSettings = appSettings.Value;
    }

    /// <summary>
    /// method to get all records
    /// </summary>
    /// <returns></returns>
    [HttpGet("getalls")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetAlls()
    {
        ResponseHelper responseHelper = new ResponseHelper();
        var data = await _masterDistrictService.GetAllData();

        responseHelper.Status = 200;
        responseHelper.Message = "Get Data Successfully";
        responseHelper.Data = data;
        return Ok(responseHelper);
    }

    /// <summary>
    /// method to get one data based on id and editable condition
    /// </summary>
    /// <param name="id"></param>
    /// <param name="editable"></param>
    /// <returns></returns>
    [HttpGet("{id}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetById(int id, bool? editable = false)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        // A null editable is treated like false. Only an explicit true passes the caller's user id
        // to the lookup.
        if (editable != null && (bool)editable)
        {
            var accessUserId = GetUserIdFromAccessToken();
            responseHelper.Data = await _masterDistrictService.GetDataById(id, accessUserId);
        }
        else
        {
            responseHelper.Data = await _masterDistrictService.GetDataById(id);
        }
        if (responseHelper.Data == null)
        {
            // NoContent sends 204 with no body, so the Status and Message set here never reach the
            // client.
            responseHelper.Status = 204;
            responseHelper.Message = "Data not found";
            return NoContent();
        }

        responseHelper.Status = 200;
        responseHelper.Message = "Get Data Successfully";
        return Ok(responseHelper);
    }

    /// <summary>
    /// method to get data by state id
    /// </summary>
    /// <param name="stateId"></param>
    /// <returns></returns>
    [HttpGet]
    [Route("GetByStateId")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetByStateId([FromQuery] int stateId)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        // The service call is synchronous, and Task.FromResult just wraps its result so it can be
        // awaited.
        List<SelectionDataVM>? data = await Task.FromResult(_masterDistrictService.GetDataByStateId(stateId));

        // Only a null list means not found. An empty list still returns 200 with an empty Data.
        if (data == null)
        {
            responseHelper.Status = 204;
            responseHelper.Message = "Data not found";
            responseHelper.Data = data;
            return NoContent();
        }

        responseHelper.Status = 200;
        responseHelper.Message = "Get Data Successfully";
        responseHelper.Data = data;
        return Ok(responseHelper);
    }

    /// <summary>
    /// method to cancel an editing record
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("cancelEditing/{id}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> CancelEditing(int id)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        await _masterDistrictService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

        responseHelper.Status = 200;
        responseHelper.Message = "Success";
        responseHelper.Data = id;

        return Ok(responseHelper);
    }

    /// <summary>
    /// method to get pagination data
    /// </summary>
    /// <param name="PageNumber"></param>
    /// <param name="PageSize"></param>
    /// <returns></returns>
    [HttpGet("GetAllByPagination")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        PaginationResult<ViewMasterDistrictVM> result = new PaginationResult<ViewMasterDistrictVM>();
        // The role text must exactly match AdminRoleText for the caller to page through all
        // districts. Any other role gets results filtered by its own user id.
        if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
        {
            result =  await _masterDistrictService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
        }
        else
        {
            result = await _masterDistrictService.GetAllDataByPagination(PageNumber, PageSize);
        }

        responseHelper.Status = 200;
        responseHelper.Message = "Get Data Successfully";
        responseHelper.Data = result;

        return Ok(responseHelper);
    }

    /// <summary>
    /// method to add data
    /// </summary>
    /// <param name="createMasterDistrictVM"></param>
    /// <returns></returns>
    [HttpPost]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> Add(CreateMasterDistrictVM createMasterDistrictVM)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        if (ModelState.IsValid)
        {
            // Only active, non-deleted districts in the same state count as duplicates. The same
            // name in another state, or matching an inactive record, can still be created.
            bool isExist = await _masterDistrictService.Exists(x => x.Name == createMasterDistrictVM.Name && x.MasterStateId == createMasterDistrictVM.MasterStateId && !x.IsDelete && x.IsActive == true);
            if (isExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterDistrictVM;
                return Conflict(responseHelper);
            }

            // Create alone is not enough; Save must follow it for the record to be written.
            await _masterDistrictService.Create(createMasterDistrictVM, GetUserIdFromAccessToken());
            await _masterDistrictService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterDistrictVM;
            return Ok(responseHelper);
        }
        else
        {
            // The body reports 424 while the HTTP response is 400.
            responseHelper.Status = 424;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }
    }

    /// <summary>
    /// method to edit data
    /// </summary>
    /// <param name="editMasterDistrictVM"></param>
    /// <returns></returns>
    [HttpPut]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> Edit(EditMasterDistrictVM editMasterDistrictVM)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        // The record's own Id is excluded, so saving a district under its current name is not a
        // conflict. Unlike Add, inactive records also count as duplicates here.
        bool isExist = await _masterDistrictService.Exists(x => x.Name == editMasterDistrictVM.Name && x.MasterStateId == editMasterDistrictVM.MasterStateId && x.Id != editMasterDistrictVM.Id && x.IsDelete == false);
        if (isExist)
        {
            responseHelper.Status = 409;
            responseHelper.Message = "Data already exist";
            responseHelper.Data = editMasterDistrictVM;
            return Conflict(responseHelper);
        }

        var obj = await _masterDistrictService.GetDataById(editMasterDistrictVM.Id);
        // The edit runs only when the caller's user id matches the record's EditingBy, or when
        // IsForceEdit is true. IsForceEdit skips both the lock-owner check and the null check on
        // the record.
        if ((obj != null && obj.EditingBy == GetUserIdFromAccessToken()) || editMasterDistrictVM.IsForceEdit == true)
        {
            await _masterDistrictService.Modify(editMasterDistrictVM, GetUserIdFromAccessToken());
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully edited";
            responseHelper.Data = editMasterDistrictVM;
            return Ok(responseHelper);
        }
        else
        {
            // A refused edit still returns HTTP 200, so clients must read Message to tell it apart
            // from a successful edit.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterDistrictVM;
            return Ok(responseHelper);
        }
    }

    /// <summary>
    /// method to toogle record status
    /// </summary>
    /// <param name="id"></param>
    /// <param name="isActive"></param>
    /// <returns></returns>
    [HttpPut("{id},{isActive}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> ToogleStatus(int id, bool isActive)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        await _masterDistrictService.ToogleStatus(id, isActive);
        responseHelper.Status = 200;
        responseHelper.Message = "Success";

        return Ok(responseHelper);
    }

    /// <summary>
    /// method to delete data
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpDelete("{id}")]
    [ServiceFilter(typeof(TokenVerify))]
    public async Task<IActionResult> Delete(int id)
    {
        ResponseHelper responseHelper = new ResponseHelper();
        // The result has three states. Null returns 204 with no body, false means the record is
        // still active and returns 400, and true returns 200.
        bool? response = await _masterDistrictService.Delete(id);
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
