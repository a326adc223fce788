/*
 * Exposes GET api/SeedingPaymentTermType/getalls, which returns the payment-term-type service's
 * GetAllData result in a ResponseHelper envelope. ASP.NET Core builds the controller per request
 * with its services injected, and the TokenVerify filter must pass the request before the action
 * runs.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using PeldaTec.WebApi.Helpers;
using PeldaTec.WebApi.Filters;
using Contracts.Common;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class SeedingPaymentTermTypeController : BaseController<ISeedingPaymentTermTypeService>
    {
        private ISeedingPaymentTermTypeService _seedingPaymentTermTypeService;
        private ITokenService _tokenService;
        public SeedingPaymentTermTypeController(ISeedingPaymentTermTypeService seedingPaymentTermTypeService, ITokenService tokenService)
        {
            _seedingPaymentTermTypeService = seedingPaymentTermTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var _responseHelper = new ResponseHelper();
            var _queryResult = await _seedingPaymentTermTypeService.GetAllData();
            // Status, Message and Data are set the same way whatever GetAllData returns, so an
            // empty result still yields 200 with the success message.
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
