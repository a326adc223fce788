using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD and edit-lock endpoints for material types. Every action requires a token checked by
    /// TokenVerify and wraps its result in a ResponseHelper.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterMaterialTypeController : BaseController<IMasterMaterialTypeService>
    {
        private IMasterMaterialTypeService _masterMaterialTypeService;
        private global::Contracts.Common.ITokenService _tokenService;
        ResponseHelper responseHelper = new ResponseHelper();
        private readonly AppSettings _appSettings;


        public MasterMaterialTypeController(IMasterMaterialTypeService masterMaterialTypeService, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterMaterialTypeService = masterMaterialTypeService;
            _tokenService = tokenService;
        }
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();


            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = await _masterMaterialTypeService.GetAllData();

            return Ok(responseHelper);
        }
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // The caller's user id is passed only when editable is true.
            if (editable == true)
                responseHelper.Data = await _masterMaterialTypeService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterMaterialTypeService.GetDataById(id);

            if (responseHelper.Data == null)
            {

                // NoContent sends no body, so this Status and Message never reach the client.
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

            await _masterMaterialTypeService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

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
            PaginationResult<ViewMasterMaterialTypeVM> data = new PaginationResult<ViewMasterMaterialTypeVM>();

            // Callers whose role text differs from the configured admin role (an exact string
            // comparison) get only the pages filtered by their own user id; admins get every row.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                data = await _masterMaterialTypeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                data = await _masterMaterialTypeService.GetAllDataByPagination(PageNumber, PageSize);


            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterMaterialTypeVM createMasterMaterialTypeVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP status sent is 400.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }

            // Only active, non-deleted rows count as duplicates, so a Type held by an inactive or
            // deleted row can be created again.
            bool isExist = await _masterMaterialTypeService.Exists(x => x.Type == createMasterMaterialTypeVM.Type && x.IsDelete == false && x.IsActive == true);
            if (isExist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterMaterialTypeVM;
                return Conflict(responseHelper);
            }

            // Create does not persist on its own; the row is written by the Save call that
            // follows.
            await _masterMaterialTypeService.Create(createMasterMaterialTypeVM, GetUserIdFromAccessToken());
            await _masterMaterialTypeService.Save();

            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterMaterialTypeVM;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterMaterialTypeVM editMasterMaterialTypeVM)
        {
            {

                ResponseHelper responseHelper = new ResponseHelper();

                // Unlike Add, this duplicate check ignores IsActive and leaves out the record's
                // own Id, so renaming a record to its current Type is never a conflict.
                bool isExist = await _masterMaterialTypeService.Exists(x => x.Type == editMasterMaterialTypeVM.Type && x.Id != editMasterMaterialTypeVM.Id && x.IsDelete == false);
                if (isExist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = editMasterMaterialTypeVM;
                    return Conflict(responseHelper);
                }
                var data = await _masterMaterialTypeService.GetDataById(editMasterMaterialTypeVM.Id);
                int? dataEditBy = null;
                int? userId = null;

                if (data != null)
                {
                    dataEditBy = data.EditingBy;

                    userId = GetUserIdFromAccessToken();
                }

                // Only the user holding the edit lock (EditingBy equals the caller's id) may save,
                // unless IsForceEdit is set; if the record is not found, only a forced edit gets
                // through.
                if ((data != null && dataEditBy == userId) || editMasterMaterialTypeVM.IsForceEdit == true)
                {
                    await _masterMaterialTypeService.Modify(editMasterMaterialTypeVM, GetUserIdFromAccessToken());

                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterMaterialTypeVM;
                    return Ok(responseHelper);
                }

                else
                {
                    // A lock conflict still answers HTTP 200, so clients have to check Message to
                    // tell it apart from a successful edit.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterMaterialTypeVM;
                    return Ok(responseHelper);
                }
            }
        }

        /// <summary>
        /// Both values come from the path, separated by a comma, for example
        /// "api/MasterMaterialType/5,true".
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterMaterialTypeService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            Contract.Common.IBaseService<MasterMaterialType> materialServices = _masterMaterialTypeService as Contract.Common.IBaseService<MasterMaterialType>;
            ResponseHelper responseHelper = new ResponseHelper();
            // Delete returns a three-state result: null means nothing to delete (204, no body),
            // false means the record is still active (400), and true means it was deleted (200).
            bool? isDeleted = await materialServices.Delete(id);

            if (isDeleted == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";

                return NoContent();

            }
            else if (isDeleted == false)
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
