using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;

using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Linq.Expressions;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// CRUD endpoints for master discounts. Every action requires TokenVerify, and each response
    /// wraps its payload in ResponseHelper.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MasterDiscountController : BaseController<IMasterDiscountService>
    {
        private IMasterDiscountService _masterDiscountService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        public MasterDiscountController(IMasterDiscountService masterDiscountService,
            ITokenService tokenService,
            IOptions<AppSettings> appSettings)
        {
            _masterDiscountService = masterDiscountService;
            _tokenService = tokenService;
            // Settings are read once, when the controller is constructed.
            _appSettings = appSettings.Value;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();

            // The result may be null and is still returned with 200.
            List<ViewMasterDiscountVM>? masterDiscounts = await _masterDiscountService.GetAllData();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterDiscounts;

            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();

            // Only editable=true passes the caller's id to GetDataById; null or false looks the
            // record up without a user.
            if (editable != null && editable == true)
                responseHelper.Data = await _masterDiscountService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterDiscountService.GetDataById(id, null);

            // NoContent() sends no body, so the Status and Message set here never reach the
            // client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";

                return NoContent();
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";

            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();

            await _masterDiscountService.CancelEditingById(id, (int)GetUserIdFromAccessToken());

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = id;

            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterDiscountVM>? _masterDiscountVM = new PaginationResult<ViewMasterDiscountVM>();
            // The role check is an exact, case-sensitive string match. Non-admins get the caller's
            // id, and admins get null.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                _masterDiscountVM = await _masterDiscountService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                _masterDiscountVM = await _masterDiscountService.GetAllDataByPagination(PageNumber, PageSize, null);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = _masterDiscountVM;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The discount travels as a decimal path segment, e.g. CheckDiscountValidity/12.5/{type}.
        /// A null range gives 204 with no body.
        /// </summary>
        [HttpGet("CheckDiscountValidity/{discount}/{SeedingOrderTypeValue}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CheckDiscountValidity(decimal discount, string SeedingOrderTypeValue)
        {
            var responseHelper = new ResponseHelper();
            DiscountValidRangeVM? discountValidRange = await _masterDiscountService.CheckDiscountValidRange(discount, SeedingOrderTypeValue);
            if (discountValidRange == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = discountValidRange;
            return Ok(responseHelper);
        }

        [HttpGet("GetByEffectiveDate")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByEffectiveDate()
        {
            var responseHelper = new ResponseHelper();
            ViewByEffectiveFromDiscountVM? masterDiscounts = await _masterDiscountService.GetByEffectiveDate();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterDiscounts;

            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterDiscountVM createMasterDiscountVM)
        {
            var responseHelper = new ResponseHelper();

            // [ApiController] normally answers an invalid model with its own 400 before the action
            // runs. When this branch does run, the body says 424 but the HTTP status is 400.
            if (!ModelState.IsValid)
            {
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";

                return BadRequest(responseHelper);
            }

            // Only one non-deleted, active row is allowed per quotation type and calendar day of
            // EffectiveFrom; the time part is ignored, so 09:00 and 17:00 on the same day clash.
            var exist = await _masterDiscountService.Exists(x =>
            x.SeedingQuotationTypeValue == createMasterDiscountVM.SeedingQuotationTypeValue
            && x.EffectiveFrom.Date == createMasterDiscountVM.EffectiveFrom.Date
            && !x.IsDelete && x.IsActive == true);

            if (exist)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = createMasterDiscountVM;

                return Conflict(responseHelper);

            }

            await _masterDiscountService.Create(createMasterDiscountVM, GetUserIdFromAccessToken());

            await _masterDiscountService.Save();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            responseHelper.Data = createMasterDiscountVM;

            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterDiscountVM editMasterDiscountVM)
        {
            var responseHelper = new ResponseHelper();

            // Unlike Add, this check ignores IsActive, so inactive rows also block the edit; the
            // record's own Id is excluded so it can keep its date.
            var exist = await _masterDiscountService.Exists(x =>
            x.SeedingQuotationTypeValue == editMasterDiscountVM.SeedingQuotationTypeValue
            && x.EffectiveFrom.Date == editMasterDiscountVM.EffectiveFrom.Date
            && x.Id != editMasterDiscountVM.Id && !x.IsDelete);

            if (exist)
            {
                responseHelper.Status = StatusCodes.Status409Conflict;
                responseHelper.Message = "Data already exist";
                responseHelper.Data = editMasterDiscountVM;

                return Conflict(responseHelper);

            }
            var record = await _masterDiscountService.GetDataById(editMasterDiscountVM.Id, null);

            // && binds tighter than ||, so IsForceEdit == true runs Modify even when record is
            // null or EditingBy is another user; otherwise the caller must hold the editing lock.
            if (record != null && record.EditingBy == GetUserIdFromAccessToken() || editMasterDiscountVM.IsForceEdit == true)
            {
                await _masterDiscountService.Modify(editMasterDiscountVM, GetUserIdFromAccessToken());
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editMasterDiscountVM;

                return Ok(responseHelper);
            }


            // A lock held by another user still answers HTTP 200, so clients must read Message to
            // tell this apart from a successful edit.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
            responseHelper.Data = editMasterDiscountVM;

            return Ok(responseHelper);
        }

        /// <summary>
        /// Both values are in one path segment, e.g. PUT api/MasterDiscount/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();

            await _masterDiscountService.ToogleStatus(id, isActive);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();

            var result = await _masterDiscountService.Delete(id);

            if (result == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "No Content";

                return NoContent();
            }

            // Delete reports three outcomes: null gives 204, false gives 400 because the record is
            // active, and true gives 200.
            if (!result.Value)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Active record cannot be deleted";

                return BadRequest(responseHelper);
            }

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully deleted";

            return Ok(responseHelper);
        }
    }
}
