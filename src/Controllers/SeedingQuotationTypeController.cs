/*
 * Serves GET api/SeedingQuotationType/getalls with the quotation-type service's GetAllData result
 * as the Data of a ResponseHelper. The action takes no parameters, so its output depends only on
 * the service and on the TokenVerify filter letting the request through.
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
    public class SeedingQuotationTypeController : BaseController<ISeedingQuotationTypeService>
    {
        private ISeedingQuotationTypeService _seedingQuotationTypeService;
        private ITokenService _tokenService;
        public SeedingQuotationTypeController(ISeedingQuotationTypeService seedingQuotationTypeService, ITokenService tokenService)
        {
            _seedingQuotationTypeService = seedingQuotationTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            // Each call gets a fresh envelope, and Ok serializes it as the body of an HTTP 200
            // response whose status the envelope repeats.
            var _responseHelper = new ResponseHelper();
            var _queryResult = await _seedingQuotationTypeService.GetAllData();
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
