using AutoMapper;
using Contract.Common;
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

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Every action runs the TokenVerify filter. ServiceFilter resolves that filter from the
    /// service container, so it must be registered there.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterDesignationController : BaseController<IMasterDesignationService>
    {
        private IMasterDesignationService _masterDesignationService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterDesignationController(IMasterDesignationService masterDesignationService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _masterDesignationService = masterDesignationService;
            _tokenService = tokenService;
            // Settings are read once per controller instance. AdminRoleText is used to decide the
            // pagination scope.
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            List<ViewMasterDesignationVM> zoneVM = null;
            zoneVM = await _masterDesignationService.GetAllData();
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = zoneVM;
            return Ok(_responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // A null or false editable takes the plain read. Only true passes the caller's id to
            // the service.
            if (editable == true)
            {
                int? userId = GetUserIdFromAccessToken();
                _responseHelper.Data = await _masterDesignationService.GetDataById(id, userId);
            }
            else
                _responseHelper.Data = await _masterDesignationService.GetDataById(id);

            // NoContent() sends no body, so the status and message set here never reach the
            // client.
            if (_responseHelper.Data == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "Data not found";
                return NoContent();
            }
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            return Ok(_responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            // Throws InvalidOperationException when the token yields no user id.
            await _masterDesignationService.CancelEditingById(id, GetUserIdFromAccessToken()!.Value);

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Success";
            _responseHelper.Data = id;
            return Ok(_responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper _responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterDesignationVM> pg = new PaginationResult<ViewMasterDesignationVM>();

            // Any role whose text differs from AdminRoleText, including by case, gets results
            // limited to its own user id. Admins get every row.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                pg = await _masterDesignationService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                pg = await _masterDesignationService.GetAllDataByPagination(PageNumber, PageSize);

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = pg;

            return Ok(_responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterDesignationVM createMasterDesignationVM)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The HTTP response is 400, while the body reports 424.
                _responseHelper.Status = StatusCodes.Status424FailedDependency;
                _responseHelper.Message = "Failed request";
                return BadRequest(_responseHelper);
            }

            // Only active, non-deleted rows with both the same Code and the same Description block
            // creation. A matching Code with a different Description is accepted.
            bool isExist = await _masterDesignationService.Exists(x => x.Code == createMasterDesignationVM.Code && x.Description == createMasterDesignationVM.Description  && x.IsDelete == false && x.IsActive == true);
            if (isExist)
            {
                _responseHelper.Status = StatusCodes.Status409Conflict;
                _responseHelper.Message = "Data already exist";
                _responseHelper.Data = createMasterDesignationVM;

                return Conflict(_responseHelper);
            }
            // Create only stages the record. It is persisted by the Save call that follows.
            await _masterDesignationService.Create(createMasterDesignationVM, GetUserIdFromAccessToken());
            await _masterDesignationService.Save();

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Record successfully created";
            _responseHelper.Data = createMasterDesignationVM;
            return Ok(_responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterDesignationVM editMasterDesignationVM)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            // Same Code and Description on any other non-deleted record counts as a duplicate,
            // whether active or not. Excluding the own Id lets a record be saved unchanged.
            bool isExist = await _masterDesignationService.Exists(x => x.Code == editMasterDesignationVM.Code && x.Description == editMasterDesignationVM.Description 
                                                                    && x.Id != editMasterDesignationVM.Id && x.IsDelete == false);

            if (isExist)
            {
                _responseHelper.Status = StatusCodes.Status409Conflict;
                _responseHelper.Message = "Data already exist";
                _responseHelper.Data = editMasterDesignationVM;
                return Conflict(_responseHelper);
            }

            MasterDesignationVM _masterDesignationVM = await _masterDesignationService.GetDataById(editMasterDesignationVM.Id);
            // Editing goes through only when the caller's user id matches the record's EditingBy,
            // or when IsForceEdit is true. The force flag applies even if no record with that Id
            // was found.
            if ((_masterDesignationVM != null && _masterDesignationVM.EditingBy == GetUserIdFromAccessToken()) || editMasterDesignationVM.IsForceEdit == true)
            {
                await _masterDesignationService.Modify(editMasterDesignationVM, GetUserIdFromAccessToken());

                _responseHelper.Status = StatusCodes.Status200OK;
                _responseHelper.Message = "Record successfully edited";
                _responseHelper.Data = editMasterDesignationVM;
                return Ok(_responseHelper);
            }
            // Losing the edit lock still returns HTTP 200. Callers can only tell the difference
            // from the message.
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            _responseHelper.Data = editMasterDesignationVM;
            return Ok(_responseHelper);
        }

        /// <summary>
        /// Both values come from one path segment, for example PUT api/MasterDesignation/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            await _masterDesignationService.ToogleStatus(id, isActive);

            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Success";
            return Ok(_responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper _responseHelper = new ResponseHelper();

            // Null means nothing matched (204). False means the record is still active and is
            // refused (400). True means it was deleted.
            bool? isDelete = await _masterDesignationService.Delete(id);

            if (isDelete == null)
            {
                _responseHelper.Status = StatusCodes.Status204NoContent;
                _responseHelper.Message = "No Content";
                return NoContent();
            }

            if ((bool)!isDelete)
            {
                _responseHelper.Status = StatusCodes.Status400BadRequest;
                _responseHelper.Message = "Active record cannot be deleted";
                return BadRequest(_responseHelper);
            }
            _responseHelper.Status = StatusCodes.Status200OK;
            _responseHelper.Message = "Record successfully deleted";
            return Ok(_responseHelper);
        }
    }

}
