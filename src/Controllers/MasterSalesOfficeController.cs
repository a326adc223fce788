using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterSalesOfficeController : BaseController<IMasterSalesOfficeService>
    {
        IMasterSalesOfficeService _soService { get; }
        ResponseHelper responseHelper;
        private readonly AppSettings _appSettings;
        public MasterSalesOfficeController(IMasterSalesOfficeService soService, ITokenService tokenService, IOptions<AppSettings> appSettings) : base(tokenService)
        {
            _appSettings = appSettings.Value;
            _soService = soService;
        }


        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            List<MasterSalesOfficeViewVM> soVM = await _soService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = soVM;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            // With editable=true the caller's user id goes to the service along with the id;
            // otherwise the record is read by id alone.
            if (editable == true)
            { responseHelper.Data = await _soService.GetDataById(id, GetUserIdFromAccessToken()); }
            else
            { responseHelper.Data = await _soService.GetDataById(id); }
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                // NoContent sends an empty body, so the Status and Message set on the helper never
                // reach the client.
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        [HttpGet]
        [Route("GetByBranchIds")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByBranchIds([FromQuery] int[] branchIds)
        {
            var responseHelper = new ResponseHelper();
            // The service call runs synchronously and Task.FromResult only wraps its result. Only
            // null maps to 204, so an empty result still returns 200.
            var salesOffices = await Task.FromResult(_soService.GetDataByBranchIds(branchIds));
            if (salesOffices == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = salesOffices;
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = salesOffices;
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();


            // The id is returned as Data so the client can tell which record was released.
            await _soService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize
           )
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<MasterSalesOfficeViewVM> soVM = new();
            // Any role other than AdminRoleText gets pages scoped to its own user id; admins page
            // over all records.
            if (GetUserRoleFromAccessToken()!= _appSettings.AdminRoleText)
            { soVM = await _soService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());}
            else
            { soVM = await _soService.GetAllDataByPagination(PageNumber, PageSize);}
          

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = soVM;
            return Ok(responseHelper);
        }
        [AllowAnonymous]
        [HttpPost("Add")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterSalesOfficeVM createMasterSalesOfficeVM)
        {
            var responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body's Status carries 424 while the HTTP response itself is 400.
                responseHelper.Status = (int)System.Net.HttpStatusCode.FailedDependency;
                responseHelper.Message = ModelException.Errors(ModelState);
                return BadRequest(responseHelper);
            }
            // Any existing row with this SapCode blocks creation, whatever its IsDelete or
            // IsActive state; a null or empty SapCode skips the check.
            if (!string.IsNullOrEmpty(createMasterSalesOfficeVM.SapCode)&& await _soService.Exists(x=>x.SapCode==createMasterSalesOfficeVM.SapCode))
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.Conflict;
                responseHelper.Message = "Sap Code already exist";
                responseHelper.Data = createMasterSalesOfficeVM;
                return Conflict(responseHelper);
            }
            // The name must be unique only among rows that are active and not deleted.
            if (await _soService.Exists(x => x.Name == createMasterSalesOfficeVM.Name && !x.IsDelete && x.IsActive))
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterSalesOfficeVM;
                return Conflict(responseHelper);
            }
            await _soService.Create(createMasterSalesOfficeVM, GetUserIdFromAccessToken());
            // Create only stages the new row; Save persists it, so the order matters.
            await _soService.Save();
            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterSalesOfficeVM;
            return Ok(responseHelper);
        }


      
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterSalesOfficeVM editMasterSalesOfficeVM)
        {
            var responseHelper = new ResponseHelper();
            // Both duplicate checks run before the editing-lock check, so a conflicting SapCode or
            // Name yields 409 even for a record someone else is editing. Deleted rows and the
            // record itself are excluded from the comparison.
            if (!string.IsNullOrEmpty(editMasterSalesOfficeVM.SapCode) && await _soService.Exists(x => x.SapCode == editMasterSalesOfficeVM.SapCode && x.Id != editMasterSalesOfficeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.Conflict;
                responseHelper.Message = "Sap Code already exist";
                responseHelper.Data = editMasterSalesOfficeVM;
                return Conflict(responseHelper);
            }
            // Unlike Add, this name check also matches inactive rows that are not deleted.
            if (await _soService.Exists(x => x.Name == editMasterSalesOfficeVM.Name && x.Id != editMasterSalesOfficeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterSalesOfficeVM;
                return Conflict(responseHelper);
            }
            var getById = await _soService.GetDataById(editMasterSalesOfficeVM.Id);
            // Only the user recorded in EditingBy can modify the record, unless the client sets
            // IsForceEdit; a forced edit goes ahead even when GetDataById returned null.
            if ((getById != null && getById.EditingBy == GetUserIdFromAccessToken()) || editMasterSalesOfficeVM.IsForceEdit == true)
            {
                await _soService.Modify(editMasterSalesOfficeVM, GetUserIdFromAccessToken());
                responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterSalesOfficeVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200 with the payload echoed back, so clients
                // must check Message to tell it from a success.
                responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterSalesOfficeVM;
                return Ok(responseHelper);
            }
        }
        /// <summary>
        /// Both values come from one path segment, for example PUT api/MasterSalesOffice/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _soService.ToogleStatus(id, isActive);

            responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // Tri-state result: null means no such record (204), false means the record is still
            // active and cannot be deleted (400), true means it was deleted (200).
            bool? result = await _soService.Delete(id);
            if (result == null)
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.NoContent;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (result == false)
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.BadRequest;
                responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = (int)System.Net.HttpStatusCode.OK;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }

    }
}
