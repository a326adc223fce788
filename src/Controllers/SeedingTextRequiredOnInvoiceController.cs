/*
 * Answers GET api/SeedingTextRequiredOnInvoice/getalls by awaiting the service's GetAllData and
 * placing its result, as returned, into the Data of a ResponseHelper sent with HTTP 200.
 * TokenVerify is applied as a ServiceFilter, so it is resolved from dependency injection and runs
 * before the action.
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
    public class SeedingTextRequiredOnInvoiceController : BaseController<ISeedingTextRequiredOnInvoiceService>
    {
        private ISeedingTextRequiredOnInvoiceService _seedingTextRequiredOnInvoiceService;
        private ITokenService _tokenService;
        public SeedingTextRequiredOnInvoiceController(ISeedingTextRequiredOnInvoiceService seedingTextRequiredOnInvoiceService, ITokenService tokenService)
        {
            _seedingTextRequiredOnInvoiceService = seedingTextRequiredOnInvoiceService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var _responseHelper = new ResponseHelper();
            // No paging or filtering is applied here: the whole result of GetAllData goes into one
            // response, and an exception from it ends the action without an envelope.
            var _queryResult = await _seedingTextRequiredOnInvoiceService.GetAllData();
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
