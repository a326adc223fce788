using Contract.Common;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MasterPaymentTermBindingController : BaseController<IMasterPaymentTermBindingService>
    {
        private readonly IMasterPaymentTermBindingService _masterPaymentTermBindingService;

        ResponseHelper responseHelper;
        private readonly AppSettings _appSettings;

        public MasterPaymentTermBindingController(IMasterPaymentTermBindingService masterPaymentTermBindingService, ITokenService tokenService, IOptions<AppSettings> appSettings) : base(tokenService)
        {
            _masterPaymentTermBindingService = masterPaymentTermBindingService;
            // The settings are read once here, when the controller is constructed.
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var masterPaymentTermBindingModelList = await _masterPaymentTermBindingService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterPaymentTermBindingModelList;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // A null editable is treated as false, so the caller's user id is passed only for an
            // explicit true.
            if (editable == true)
                responseHelper.Data = await _masterPaymentTermBindingService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterPaymentTermBindingService.GetDataById(id);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";

                // NoContent sends an empty body, so the Status and Message set above never reach
                // the client.
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            // Value throws when the token carries no user id.
            await _masterPaymentTermBindingService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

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
            PaginationResult<ViewMasterPaymentTermBindingVM> masterPaymentTermBindingModelList = new PaginationResult<ViewMasterPaymentTermBindingVM>();

            // Any role other than the configured admin text gets results for its own user id; only
            // the admin gets the unfiltered call.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                masterPaymentTermBindingModelList = await _masterPaymentTermBindingService.GetAllDataByPagination(PageNumber,
                PageSize, GetUserIdFromAccessToken());
            else
                masterPaymentTermBindingModelList = await _masterPaymentTermBindingService.GetAllDataByPagination(PageNumber,
                PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterPaymentTermBindingModelList;

            return Ok(responseHelper);
        }

        [HttpPost("Add")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterPaymentTermBindingVM createMasterPaymentTermBindingVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            if (!ModelState.IsValid)
            {
                // The body carries 424, while BadRequest sets the HTTP status to 400.
                responseHelper.Status = 424;
                responseHelper.Message = ModelException.Errors(ModelState);

                return BadRequest(responseHelper);
            }

            //check each master payment term sent from front end, then add a new record for each
            foreach (var PaymentTermId in createMasterPaymentTermBindingVM.MasterPaymentTermIds)
            {
                //check if data already exist for selected master payment term id
                var is_PaymentTerm_already_exist = await _masterPaymentTermBindingService.Exists
                    (x => x.MasterPaymentTermId == PaymentTermId.MasterPaymentTermId
                    && x.SeedingPaymentTermTypeValue == createMasterPaymentTermBindingVM.SeedingPaymentTermTypeValue
                    && !x.IsDelete && x.IsActive);

                if (is_PaymentTerm_already_exist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = "Data already exist";
                    responseHelper.Data = createMasterPaymentTermBindingVM;

                    return Conflict(responseHelper);
                }
            }

            // Runs only after every id passed the check above, so a conflict on any id returns 409
            // before any record is written. An empty MasterPaymentTermIds list writes nothing and
            // still returns 200.
            foreach (var PaymentTermId in createMasterPaymentTermBindingVM.MasterPaymentTermIds)
            {
                // The same view model is reused for each row, with only MasterPaymentTermId
                // changed, so each Create sees the shared fields plus one id.
                createMasterPaymentTermBindingVM.MasterPaymentTermId = PaymentTermId.MasterPaymentTermId; 
                await _masterPaymentTermBindingService.Create(createMasterPaymentTermBindingVM, GetUserIdFromAccessToken());

                // Saved once per id, so rows written before a failing Create or Save stay stored.
                await _masterPaymentTermBindingService.Save();
            }


            responseHelper.Status = 200;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterPaymentTermBindingVM;

            return Ok(responseHelper);
        }


        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterPaymentTermBindingVM editMasterPaymentTermBindingVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            //check if data already exist for selected master payment term id
            var is_PaymentTerm_already_exist = await _masterPaymentTermBindingService.Exists
                   (x => x.MasterPaymentTermId == editMasterPaymentTermBindingVM.MasterPaymentTermId
                   && x.SeedingPaymentTermTypeValue == editMasterPaymentTermBindingVM.SeedingPaymentTermTypeValue
                   && x.Id != editMasterPaymentTermBindingVM.Id
                   && !x.IsDelete);

            if (is_PaymentTerm_already_exist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterPaymentTermBindingVM;

                return Conflict(responseHelper);
            }

            var dbRecord = await _masterPaymentTermBindingService.GetDataById(editMasterPaymentTermBindingVM.Id);

            // Allowed when the caller is the recorded editor or IsForceEdit is true; a forced edit
            // goes ahead even when no record was found.
            if ((dbRecord != null && dbRecord.EditingBy == GetUserIdFromAccessToken()) || editMasterPaymentTermBindingVM.IsForceEdit == true)
            {
                await _masterPaymentTermBindingService.Modify(editMasterPaymentTermBindingVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterPaymentTermBindingVM;

                return Ok(responseHelper);
            }

            // A refused edit still answers HTTP 200; the caller must read the message to tell it
            // from success.
            responseHelper.Status = 200;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterPaymentTermBindingVM;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values come from the path, separated by a comma, for example 5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            await _masterPaymentTermBindingService.ToogleStatus(id, isActive);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();

            var result = await _masterPaymentTermBindingService.Delete(id);

            // A null result from Delete means no matching record, and it answers 204 with no body.
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "No Content";

                return NoContent();
            }

            // False means the record is still active. Only true reaches the 200 below.
            if (!result.Value)//want to delete active record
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
