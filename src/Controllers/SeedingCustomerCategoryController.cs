/*
 * Exposes seeding customer categories with a per-record editing marker. GetAlls lists every
 * record. GetById returns one record, and when editable is true it also passes the caller's id to
 * the service. CancelEditing passes the record id and the caller's id to the service. Edit applies
 * changes only when the stored record's EditingBy matches the caller, or when the request sets
 * IsForceEdit. Otherwise it replies with a refusal message rather than an error status.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SeedingCustomerCategoryController: BaseController<ISeedingCustomerCategoryService>
    {
        private ISeedingCustomerCategoryService _seedingCustomerCategoryService;
        private global::Contracts.Common.ITokenService _tokenService;
        public SeedingCustomerCategoryController(ISeedingCustomerCategoryService seedingCustomerCategoryService, global::Contracts.Common.ITokenService tokenService) : base()
        {
            _seedingCustomerCategoryService = seedingCustomerCategoryService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new();
            var data = await _seedingCustomerCategoryService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new();
            // A null or false editable takes the plain lookup. Only true passes the caller's id
            // along.
            if (editable.GetValueOrDefault())
            {
                responseHelper.Data = await _seedingCustomerCategoryService.GetDataById(id, GetUserIdFromAccessToken());
            }
            else
                responseHelper.Data = await _seedingCustomerCategoryService.GetDataById(id);

            if (responseHelper.Data == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";

                // NoContent sends an empty 204 response, so the Status and Message set just above
                // never reach the client.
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
            ResponseHelper responseHelper = new();
            // .Value on the token's user id throws InvalidOperationException when the token yields
            // no id.
            await _seedingCustomerCategoryService.CancelEditingById(id, GetUserIdFromAccessToken().Value);

            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }

        [HttpPut]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Edit(EditSeedingCustomerCategoryVM editSeedingCustomerCategoryVM)
        {
            ResponseHelper responseHelper = new();

            var quotationHeaderIsAlreadyEditing = await _seedingCustomerCategoryService.GetDataById(editSeedingCustomerCategoryVM.Id);
            // Suppose EditingBy is 7. A caller with id 7 may edit, while a caller with id 9 gets
            // the refusal unless IsForceEdit is true. IsForceEdit alone is enough, even if the
            // record was not found.
            if ((quotationHeaderIsAlreadyEditing != null && quotationHeaderIsAlreadyEditing.EditingBy == GetUserIdFromAccessToken()) || editSeedingCustomerCategoryVM.IsForceEdit.GetValueOrDefault())
            {
                await _seedingCustomerCategoryService.Modify(editSeedingCustomerCategoryVM, GetUserIdFromAccessToken());

                responseHelper.Status = 200;
                responseHelper.Message = "Record successfully edited";
                responseHelper.Data = editSeedingCustomerCategoryVM;
                return Ok(responseHelper);
            }
            else
            {
                // A refused edit still returns HTTP 200 with Status 200, so clients must tell the
                // two outcomes apart by Message.
                responseHelper.Status = 200;
                responseHelper.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                responseHelper.Data = editSeedingCustomerCategoryVM;
                return Ok(responseHelper);
            }
        }
    }
}
