using PeldaTec.WebApi.Helpers;
using PeldaTec.WebApi.Filters;
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MasterPaymentTermsController : BaseController<IMasterPaymentTermsService>
    {
        private IMasterPaymentTermsService _masterPaymentTermsService;
        private ITokenService _tokenService;
        private readonly AppSettings _appSettings;


        public MasterPaymentTermsController(IMasterPaymentTermsService masterPaymentTermsService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
            _masterPaymentTermsService = masterPaymentTermsService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var responseHelper = new ResponseHelper();
            var data = await _masterPaymentTermsService.GetAllData();
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);

        }



        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            var responseHelper = new ResponseHelper();
            if (editable ?? false)
                responseHelper.Data = await _masterPaymentTermsService.GetDataById(id, GetUserIdFromAccessToken());
            else
                responseHelper.Data = await _masterPaymentTermsService.GetDataById(id, null);

            // NoContent() sends an empty body, so the Status and Message set here never reach the
            // client.
            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = $"Data not found";
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            return Ok(responseHelper);
        }



        [HttpGet]
        [Route("GetByPaymentTermType")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByPaymentTermType([FromQuery] string paymentTermType)
        {
            var responseHelper = new ResponseHelper();

            // Task.FromResult only wraps the value: GetDataByPaymentTermType runs synchronously
            // before the await.
            var data = await Task.FromResult(_masterPaymentTermsService.GetDataByPaymentTermType(paymentTermType));
            if (data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = $"Data not found";
                responseHelper.Data = data;
                return NoContent();
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }


        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            var responseHelper = new ResponseHelper();

            // .Value throws InvalidOperationException when the token yields no user id.
            await _masterPaymentTermsService.CancelEditingById(id, GetUserIdFromAccessToken().Value);
            responseHelper.Status = 200;
            responseHelper.Message = $"Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }



        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber, int PageSize)
        {
            var responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterPaymentTermsVM> data = new PaginationResult<ViewMasterPaymentTermsVM>();
            // Only callers whose role string equals AdminRoleText get the unscoped page; every
            // other role gets results filtered by their own user id.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
                data = await _masterPaymentTermsService.GetAllDataByPagination(PageNumber, PageSize, GetUserIdFromAccessToken());
            else
                data = await _masterPaymentTermsService.GetAllDataByPagination(PageNumber, PageSize);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);

        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMasterPaymentTermsVM createMasterPaymentTermsVM)
        {
            var responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {

                // A term counts as a duplicate when Code, Term and SeedingPaymentTermTypeValue all
                // match a record that is not soft-deleted.
                var exist = await _masterPaymentTermsService.Exists(x => x.Code == createMasterPaymentTermsVM.Code && x.Term == createMasterPaymentTermsVM.Term && x.SeedingPaymentTermTypeValue == createMasterPaymentTermsVM.SeedingPaymentTermTypeValue
                                         && x.IsDelete == false);
                if (exist)
                {
                    responseHelper.Status = 409;
                    responseHelper.Message = $"Data already exist";
                    responseHelper.Data = createMasterPaymentTermsVM;
                    return Conflict(responseHelper);
                }
                else
                {
                    
                    // Create is followed by Save so the new record is persisted before the success
                    // response is sent.
                    await _masterPaymentTermsService.Create(createMasterPaymentTermsVM, GetUserIdFromAccessToken());
                    await _masterPaymentTermsService.Save();

                    responseHelper.Status = 200;
                    responseHelper.Message = $"Record successfully created";
                    responseHelper.Data = createMasterPaymentTermsVM;
                    return Ok(responseHelper);
                }
            }
            else
            {
                // The body carries 424 while the HTTP status is 400, so clients reading either
                // value see different codes.
                responseHelper.Status = 424;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
        }


        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditMasterPaymentTermsVM editMasterPaymentTermsVM)
        {
            var responseHelper = new ResponseHelper();
            // Same duplicate rule as Add, but the record's own Id is excluded so saving it
            // unchanged is not a conflict.
            var exist = await _masterPaymentTermsService.Exists(x => x.Code == editMasterPaymentTermsVM.Code && x.Term == editMasterPaymentTermsVM.Term && x.SeedingPaymentTermTypeValue == editMasterPaymentTermsVM.SeedingPaymentTermTypeValue
                                 && x.Id != editMasterPaymentTermsVM.Id && x.IsDelete == false);
            if (exist)
            {
                responseHelper.Status = 409;
                responseHelper.Message = $"Data already exist";
                responseHelper.Data = editMasterPaymentTermsVM;
                return Conflict(responseHelper);
            }
            else
            {
                // currentUser holds the payment-term record, not a user; its EditingBy is compared
                // with the caller's id.
                var currentUser = await _masterPaymentTermsService.GetDataById(editMasterPaymentTermsVM.Id);
                // The edit goes through only when the caller holds the editing mark or IsForceEdit
                // is set; a null IsForceEdit counts as false.
                if (currentUser?.EditingBy == GetUserIdFromAccessToken() || (editMasterPaymentTermsVM.IsForceEdit ?? false))
                {
                    await _masterPaymentTermsService.Modify(editMasterPaymentTermsVM, GetUserIdFromAccessToken());
                    responseHelper.Status = 200;
                    responseHelper.Message = $"Record successfully edited";
                    responseHelper.Data = editMasterPaymentTermsVM;
                    return Ok(responseHelper);
                }
                else
                {
                    // A refused edit still returns HTTP 200, so clients must read Message to tell
                    // it from a successful edit.
                    responseHelper.Status = 200;
                    responseHelper.Message = $"Sorry, You cannot perform action as already other user is editing the same record";
                    responseHelper.Data = editMasterPaymentTermsVM;
                    return Ok(responseHelper);
                }
            }
        }


        /// <summary>
        /// Both values share one path segment split by a comma, e.g. api/MasterPaymentTerms/5,true.
        /// </summary>
        [HttpPut("{id},{isActive}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ToogleStatus(int id, bool isActive)
        {
            var responseHelper = new ResponseHelper();
            await _masterPaymentTermsService.ToogleStatus(id, isActive);
            responseHelper.Status = 200;
            responseHelper.Message = $"Success";
            return Ok(responseHelper);
        }

        [HttpDelete("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Delete(int id)
        {
            var responseHelper = new ResponseHelper();
            // The service result has three states: null gives 204, false means the record is
            // active and gives 400, true gives 200.
            bool? result = await _masterPaymentTermsService.Delete(id);

            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = $"No Content";
                return NoContent();
            }
            else if (!result.Value)
            {
                responseHelper.Status = 400;

                responseHelper.Message = $"Active record cannot be deleted";
                return BadRequest(responseHelper);
            }
            else
            {
                responseHelper.Status = 200;

                responseHelper.Message = $"Record successfully deleted";
                return Ok(responseHelper);
            }


        }

    }
}
