/*
 * Provides GET api/SeedingLinkType/getalls: after the TokenVerify filter admits the request, the
 * action awaits the link-type service's GetAllData and returns the result as Data in a
 * ResponseHelper with status 200.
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
    public class SeedingLinkTypeController : BaseController<ISeedingLinkTypeService>
    {
        private ISeedingLinkTypeService _seedingLinkTypeService;
        private ITokenService _tokenService;
        public SeedingLinkTypeController(ISeedingLinkTypeService seedingLinkTypeService, ITokenService tokenService)
        {
            _seedingLinkTypeService = seedingLinkTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            // A new ResponseHelper is built on every call, so no response state is shared between
            // requests, and its fields are set only after GetAllData completes.
            var _responseHelper = new ResponseHelper();
            var _queryResult = await _seedingLinkTypeService.GetAllData();
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
