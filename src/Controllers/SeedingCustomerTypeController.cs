/*
 * Exposes one token-protected GET endpoint, api/SeedingCustomerType/getalls, which returns every
 * seeding customer type from the service in a ResponseHelper with Status 200.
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
    public class SeedingCustomerTypeController : BaseController<ISeedingCustomerTypeService>
    {
        private ISeedingCustomerTypeService _seedingCustomerTypeService;
        private global::Contracts.Common.ITokenService _tokenService;
        
        public SeedingCustomerTypeController(ISeedingCustomerTypeService seedingCustomerTypeService, global::Contracts.Common.ITokenService tokenService) : base()
        {
            _seedingCustomerTypeService = seedingCustomerTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new();
            // GetAllData is called with no filter or paging, and whatever it returns is placed
            // directly in Data.
            var data = await _seedingCustomerTypeService.GetAllData();

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

    }
}
