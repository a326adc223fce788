/*
 * Returns, on GET api/SeedingOEFType/getalls, everything the OEF-type service's GetAllData
 * produces, wrapped as Data in a ResponseHelper. The TokenVerify filter, resolved from the
 * container, runs before the action body.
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
    public class SeedingOEFTypeController : BaseController<ISeedingOEFTypeService>
    {
        private ISeedingOEFTypeService _seedingOEFTypeService;
        private ITokenService _tokenService;
        public SeedingOEFTypeController(ISeedingOEFTypeService seedingOEFTypeService, ITokenService tokenService)
        {
            _seedingOEFTypeService = seedingOEFTypeService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var _responseHelper = new ResponseHelper();
            // GetAllData is awaited before the envelope is filled, so if it throws, the exception
            // propagates out and the success Status and Message are never set.
            var _queryResult = await _seedingOEFTypeService.GetAllData();
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
