using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using PeldaTec.WebApi.Helpers;
using Contracts.Common;
using Contract.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for final approvers per document type. Every action runs the TokenVerify
    /// filter and wraps its result in a ResponseHelper.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterDocumentFinalApproverController : BaseController<IMasterDocumentFinalApproverService>
    {
        private readonly IMasterDocumentFinalApproverService _masterDocumentFinalApproverService;
        private readonly ITokenService _tokenService;
        public MasterDocumentFinalApproverController(IMasterDocumentFinalApproverService masterDocumentFinalApproverService, ITokenService tokenService)
        {
            _masterDocumentFinalApproverService = masterDocumentFinalApproverService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterDocumentFinalApproverVM> getData = await _masterDocumentFinalApproverService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = getData;
            return Ok(responseHelper);
        }


        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only an explicit true passes the caller's id to the lookup. A missing or false flag
            // uses the plain lookup.
            if (editable.HasValue && editable.Value)
            {
                int? tokenUserId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterDocumentFinalApproverService.GetDataById(id, tokenUserId);
            }
            else
            {
                responseHelper.Data = await _masterDocumentFinalApproverService.GetDataById(id);
            }

            // NoContent() sends a 204 with no body, so the Status and Message set here never reach
            // the client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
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
            // Requires the token to yield a user id. A null id makes .Value throw before the
            // service is called.
            await _masterDocumentFinalApproverService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterDocumentFinalApproverVM createMasterDocumentFinalApproverVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // The body carries 424 while the HTTP status is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // A pair of DocumentType and FinalApprover counts as a duplicate only against rows
            // that are active and not deleted. An inactive matching row does not block creation.
            if (await _masterDocumentFinalApproverService.Exists(x => x.DocumentType == createMasterDocumentFinalApproverVM.DocumentType
                && x.FinalApprover == createMasterDocumentFinalApproverVM.FinalApprover && !x.IsDelete && x.IsActive))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterDocumentFinalApproverVM;
                return Conflict(responseHelper);
            }
            await _masterDocumentFinalApproverService.Create(createMasterDocumentFinalApproverVM, GetUserIdFromAccessToken());
            await _masterDocumentFinalApproverService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterDocumentFinalApproverVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterDocumentFinalApproverVM editMasterDocumentFinalApproverVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike Add, this check ignores IsActive, so an inactive, undeleted row with the same
            // pair also conflicts. The record's own Id is excluded.
            if (await _masterDocumentFinalApproverService.Exists(x => x.FinalApprover == editMasterDocumentFinalApproverVM.FinalApprover && x.DocumentType == editMasterDocumentFinalApproverVM.DocumentType &&
                x.Id != editMasterDocumentFinalApproverVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterDocumentFinalApproverVM;
                return Conflict(responseHelper);
            }
            var data = await _masterDocumentFinalApproverService.GetDataById(editMasterDocumentFinalApproverVM.Id);
            // The edit goes through only if the caller is the record's EditingBy user, or if
            // IsForceEdit is true. Force edit applies even when the record was not found.
            if ((data != null && data.EditingBy == GetUserIdFromAccessToken()) || editMasterDocumentFinalApproverVM.IsForceEdit == true)
            {
                await _masterDocumentFinalApproverService.Modify(editMasterDocumentFinalApproverVM, GetUserIdFromAccessToken());
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterDocumentFinalApproverVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still answers with HTTP 200, so callers must read the message to
                // tell it from success.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterDocumentFinalApproverVM;
                return Ok(responseHelper);
            }
        }


        /// <summary>
        /// Both values come from one path segment, e.g. PUT api/MasterDocumentFinalApprover/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterDocumentFinalApproverService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }


        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The result has three states. Null gives 204 with no body, false gives 400 with the
            // active-record message, and true gives 200.
            bool? result = await _masterDocumentFinalApproverService.Delete(id);
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();
            }
            else if (result == false)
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
