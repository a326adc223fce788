using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs the TokenVerify filter. Replies wrap a ResponseHelper whose Status usually
    /// mirrors the HTTP status.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterSalesTaxController : BaseController<IMasterSalesTaxService>
    {
        private readonly IMasterSalesTaxService _masterSaleTaxService;
        private readonly ITokenService _tokenService;

        public MasterSalesTaxController(IMasterSalesTaxService masterSaleTaxService, ITokenService tokenService)
        {
            _masterSaleTaxService = masterSaleTaxService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// Get all data.
        /// </summary>
        /// <response code="200">Get Data Successfully.</response>
        [HttpGet]
        [Route("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var queryResult = await _masterSaleTaxService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = queryResult;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Get data by Id.
        /// </summary>
        /// <response code="200">Get Data By Id Successfully.</response>
        /// <response code="204">Data not found.</response>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A null editable is treated like false. Only the editable path passes the caller's id
            // to the service.
            if (editable.HasValue && editable.Value == true)
            {        
                var userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterSaleTaxService.GetDataById(id,userId);
            }
            else
            {
                responseHelper.Data = await _masterSaleTaxService.GetDataById(id);
            }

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

        /// <summary>
        /// Cancel Editing By Id.
        /// </summary>
        /// <response code="200">Success.</response>
        [HttpGet]
        [Route("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Value throws if the access token yields no user id, so this action needs a token
            // that carries one.
            await _masterSaleTaxService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Create new entity.
        /// </summary>
        /// <response code="200">Record successfully created.</response>
        /// <response code="400">Failed request.</response>
        /// <response code="409">Data already exist.</response>
        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterSalesTaxVM createMasterSalesTaxVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            
            if (!ModelState.IsValid)
            {
                // The body's Status is 424 while the HTTP status sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only records that are active and not deleted count as duplicates, so a deleted or
            // inactive record with the same Type does not block creation.
            var entityExist = await _masterSaleTaxService.Exists(x => x.Type == createMasterSalesTaxVM.Type  && !x.IsDelete && x.IsActive == true);
            if (entityExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterSalesTaxVM;
                return Conflict(responseHelper);
            }

            // Create is followed by an explicit Save here, whereas Edit's Modify is not.
            await _masterSaleTaxService.Create(createMasterSalesTaxVM, GetUserIdFromAccessToken());
            await _masterSaleTaxService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterSalesTaxVM;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Update existing entity like name etc.
        /// </summary>
        /// <response code="200">Record successfully edited.</response>
        /// <response code="409">Data already exist.</response>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterSalesTaxVM editMasterSalesTaxVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Unlike Add, this duplicate check ignores IsActive, so an inactive record of the same
            // Type also blocks the edit. The record being edited is excluded by its Id.
            var entityExist = await _masterSaleTaxService.Exists(x => x.Type == editMasterSalesTaxVM.Type && x.Id != editMasterSalesTaxVM.Id && !x.IsDelete);
            if (entityExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterSalesTaxVM;
                return Conflict(responseHelper);
            }

            var editByUser = await _masterSaleTaxService.GetDataById(editMasterSalesTaxVM.Id);

            // Because && binds before ||, IsForceEdit set to true skips the editing-lock check
            // entirely, even when no record with this Id was found. Otherwise the caller must be
            // the user recorded in EditingBy.
            if (editByUser != null && editByUser.EditingBy == GetUserIdFromAccessToken() || editMasterSalesTaxVM.IsForceEdit == true)
            {
                await _masterSaleTaxService.Modify(editMasterSalesTaxVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterSalesTaxVM;

                return Ok(responseHelper);
            }

            // A refused edit still returns HTTP 200, so clients have to read the Message to tell
            // it apart from a successful edit.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterSalesTaxVM;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Toogle status by Id.
        /// </summary>
        /// <response code="200">Success.</response>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The route carries both values separated by a comma, for example
            // api/MasterSalesTax/5,false.
            await _masterSaleTaxService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        /// <summary>
        /// Delete record by Id.
        /// </summary>
        /// <remarks>
        /// The entity can be deleted or not. If the entity is active then the entity cannot be deletable.
        /// </remarks>
        /// <response code="200">Record successfully deleted</response>
        /// <response code="204">No Content</response>
        /// <response code="400">Active record cannot be deleted</response>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The service's tri-state result: null means nothing to delete (204), false means the
            // record is still active and refused (400), and true means it was deleted.
            bool? result = await _masterSaleTaxService.Delete(id);

            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";

                return NoContent();
            }

            if (result == false)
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
