using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq.Expressions;
using Contract.Common;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterGSTTermsController : BaseController<IMasterGSTTermsService>
    {
        private IMasterGSTTermsService _masterGSTTermsService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterGSTTermsController(IMasterGSTTermsService masterGSTTermsService, ITokenService tokenService,
                                             IOptions<AppSettings> appSettings)
        {
            _masterGSTTermsService = masterGSTTermsService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        /// <summary>
        /// This method is used to get All data for table grid
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterGSTTermsVM> response = await _masterGSTTermsService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;
            return Ok(responseHelper);
        }


        /// <summary>
        /// This method is used to get data by Id
        /// </summary>
        /// <param name="id">already defined in route constraint</param>
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Only when editable is explicitly true is the caller's id passed with the read. Null
            // or false reads the record without it.
            if (editable == true)
            {
                int? loggedinUserId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterGSTTermsService.GetDataById(id, loggedinUserId);
            }
            else
            {
                responseHelper.Data = await _masterGSTTermsService.GetDataById(id);
            }
            
            // NoContent sends 204 with an empty body, so the Status and Message set here never
            // reach the client.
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

            // The null-forgiving .Value throws InvalidOperationException when the token yields no
            // user id.
            await _masterGSTTermsService.CancelEditingById(id, GetUserIdFromAccessToken()!.Value);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }


        /// <summary>
        /// This method is used to get All records by pagination
        /// </summary>
        /// <param name="PageNumber">to get records of this page</param>
        /// <param name="PageSize">total no. of records in a page</param>

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            global::Entities.ViewModel.PaginationResult<Entities.ViewModel.ViewMasterGSTTermsVM> response
            = new global::Entities.ViewModel.PaginationResult<Entities.ViewModel.ViewMasterGSTTermsVM>();
            // Any role other than AdminRoleText gets results filtered by its own user id, and the
            // admin role sees every record. The roles are compared with exact string equality.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                response = await _masterGSTTermsService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                response = await _masterGSTTermsService.GetAllDataByPagination(PageNumber, PageSize);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = response;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> Add(CreateMasterGSTTermsVM createMasterGSTTermsVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The body reports 424 while the HTTP status is 400.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // The duplicate check on add only counts terms that are active and not deleted. An
            // inactive term with the same name does not block a new one.
            if (await _masterGSTTermsService.Exists(x => x.Term == createMasterGSTTermsVM.Term && !x.IsDelete && x.IsActive == true))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterGSTTermsVM;
                return Conflict(responseHelper);
            }
            await _masterGSTTermsService.Create(createMasterGSTTermsVM, GetUserIdFromAccessToken());
            await _masterGSTTermsService.Save();
            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterGSTTermsVM;
            return Ok(responseHelper);
        }


        /// <summary>
        /// This method is used to edit
        /// </summary>
        /// <param name="editMasterGSTTermsVM">Model to edit data</param>
        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterGSTTermsVM editMasterGSTTermsVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Unlike the add check, this ignores IsActive, so an inactive term with the same name
            // also blocks the edit. The record's own Id is excluded so that it can keep its own
            // term.
            if (await _masterGSTTermsService.Exists(x => x.Term == editMasterGSTTermsVM.Term && x.Id != editMasterGSTTermsVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterGSTTermsVM;
                return Conflict(responseHelper);
            }

            ViewMasterGSTTermsVM masterGSTTermsVM = await _masterGSTTermsService.GetDataById(editMasterGSTTermsVM.Id);

            // Editing goes ahead only when the caller's id matches the record's EditingBy, or when
            // IsForceEdit is true. If no record is found and IsForceEdit is not set, the request
            // falls through to the refusal branch.
            if ((masterGSTTermsVM != null && masterGSTTermsVM.EditingBy == GetUserIdFromAccessToken())
                || editMasterGSTTermsVM.IsForceEdit == true)
            {
                await _masterGSTTermsService.Modify(editMasterGSTTermsVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterGSTTermsVM;
                return Ok(responseHelper);
            }
            else
            {
                // The refusal still returns HTTP 200, so clients can only tell it apart from a
                // successful edit by the message.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editMasterGSTTermsVM;
                return Ok(responseHelper);
            }
        }


        /// <summary>
        /// This method is used to make isActive true or false
        /// </summary>
        /// <param name="id">already defined in route constraint</param>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            // The route carries both values in one segment separated by a comma, e.g. PUT
            // api/MasterGSTTerms/5,false.
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterGSTTermsService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);
        }

        /// <summary>
        /// This method is used to delete
        /// </summary>
        /// <param name="id">already defined in route constraint</param>
        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var result = await _masterGSTTermsService.Delete(id);
            // Delete yields three outcomes: null means no record was found (204), false means the
            // record is still active (400), and true means it was deleted (200).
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
            else
            {
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully deleted";
                return Ok(responseHelper);
            }
        }
    }
}
