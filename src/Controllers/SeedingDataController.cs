/*
 * Serves GET api/SeedingData/getalls, returning whatever the seeding-data service's GetAllData
 * yields inside a ResponseHelper envelope with status 200. The TokenVerify filter runs first and
 * can stop the request before the service is queried.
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
    public class SeedingDataController : BaseController<ISeedingDataService>
    {
        private ISeedingDataService _seedingDataService;
        private ITokenService _tokenService;
        public SeedingDataController(ISeedingDataService seedingDataService, ITokenService tokenService)
        {
            _seedingDataService = seedingDataService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var _responseHelper = new ResponseHelper();
            var _queryResult = await _seedingDataService.GetAllData();
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
