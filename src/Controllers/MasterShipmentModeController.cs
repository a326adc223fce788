using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Contracts;
using Contracts.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// API for shipment mode records. Every action runs the TokenVerify filter first, so the
    /// token-based user and role lookups below rely on it having passed.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterShipmentModeController : BaseController<IMasterShipmentModeService>
    {
        private  IMasterShipmentModeService _masterShipmentModeService;
        private  ITokenService _tokenService;
        private readonly AppSettings _appSettings;

        public MasterShipmentModeController(IMasterShipmentModeService masterShipmentModeService,
        ITokenService tokenService,
         IOptions<AppSettings> appSettings)
        {
            // The admin role text is read once here and compared against the caller's role in
            // GetAllByPagination.
            _appSettings = appSettings.Value;
            _masterShipmentModeService = masterShipmentModeService;
            _tokenService = tokenService;
        }


        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = await _masterShipmentModeService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data ;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Only an explicit editable=true passes the caller's id to the service. A missing or
            // false value fetches the record with no user attached.
            if (editable.HasValue && editable.Value)
            {
                int? userId = GetUserIdFromAccessToken();
                responseHelper.Data = await _masterShipmentModeService.GetDataById(id, userId);
            }
            else
            {
                responseHelper.Data = await _masterShipmentModeService.GetDataById(id, null);
            }
            // NoContent sends no body, so the 204 status and message set here never reach the
            // client.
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
            // .Value throws if the token yields no user id, so this call requires a resolved user.
            await _masterShipmentModeService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
           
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
            PaginationResult<ViewMasterShipmentModeVM> data = new PaginationResult<ViewMasterShipmentModeVM>();
            // Admins get null as the user filter and page over all records. Everyone else is paged
            // with their own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                data = await _masterShipmentModeService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                data = await _masterShipmentModeService.GetAllDataByPagination(PageNumber, PageSize, null);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterShipmentModeVM createMasterShipmentModeVM)
        {
            var responseHelper = new ResponseHelper();

            if (ModelState.IsValid)
            {
                // Only active, non-deleted records with the same name count as duplicates, so a
                // name held by an inactive record can be added again.
                if (await _masterShipmentModeService.Exists(x => x.Name == createMasterShipmentModeVM.Name && !x.IsDelete && x.IsActive == true))
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterShipmentModeVM;
                    return Conflict(responseHelper);
                }

                await _masterShipmentModeService.Create(createMasterShipmentModeVM, GetUserIdFromAccessToken());
                await _masterShipmentModeService.Save();
                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully created";
                responseHelper.Data = createMasterShipmentModeVM;
                return Ok(responseHelper);
            }
            // The body reports 424 while the HTTP status is 400.
            responseHelper.Status = 424;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);

        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterShipmentModeVM editMasterShipmentModeVM)
        {

            var responseHelper = new ResponseHelper();
            // Any non-deleted record with the same name and a different Id blocks the edit,
            // whether it is active or not.
            if (await _masterShipmentModeService.Exists(x => x.Name == editMasterShipmentModeVM.Name && x.Id != editMasterShipmentModeVM.Id && !x.IsDelete))
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterShipmentModeVM;
                return Conflict(responseHelper);
            }
            else
            {
                
                var currentData = await _masterShipmentModeService.GetDataById(editMasterShipmentModeVM.Id, null);
                // The edit proceeds only if the caller holds the record's EditingBy lock, or if
                // IsForceEdit is true. With IsForceEdit, Modify is called even when no current
                // record was found.
                if ((currentData != null && currentData.EditingBy == GetUserIdFromAccessToken()) || editMasterShipmentModeVM.IsForceEdit==true)
                {
                    await _masterShipmentModeService.Modify(editMasterShipmentModeVM, GetUserIdFromAccessToken());
                    responseHelper.Status = 200;
                    responseHelper.Message = "Record successfully edited";
                    responseHelper.Data = editMasterShipmentModeVM;
                    return Ok(responseHelper);
                }

                else
                {
                    // A lock conflict still returns HTTP 200, so clients must tell it apart from
                    // success by the message.
                    responseHelper.Status = 200;
                    responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterShipmentModeVM;
                    return Ok(responseHelper);
                }
            }





        }

        /// <summary>
        /// Both values sit in one path segment separated by a comma, e.g. PUT
        /// api/MasterShipmentMode/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterShipmentModeService.ToogleStatus(id, isActive);
        

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            return Ok(responseHelper);


        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            bool? isActiveRecord = await _masterShipmentModeService.Delete(id);
            // The service returns null when there is no such record, false when the record is
            // active and was refused, and true when it was deleted.
            if (isActiveRecord == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";
                return NoContent();

            }
            else if (isActiveRecord == false)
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
