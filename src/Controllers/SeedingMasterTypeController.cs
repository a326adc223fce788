/*
 * Handles GET api/SeedingMasterType/getalls, where the [controller] token drops the Controller
 * suffix from the class name. The master-type service's GetAllData result is returned unchanged as
 * the Data of a ResponseHelper with status 200 and a fixed success message.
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
    public class SeedingMasterTypeController : BaseController<ISeedingMasterTypeService>
    {
        private ISeedingMasterTypeService _seedingMasterTypeService;
        private ITokenService _tokenService;
        public SeedingMasterTypeController(ISeedingMasterTypeService seedingMasterTypeService, ITokenService tokenService)
        {
            _seedingMasterTypeService = seedingMasterTypeService;
            _tokenService = tokenService;
        }

        /// <summary>
        /// TokenVerify runs as a service filter ahead of this action, so a request it rejects never
        /// reaches GetAllData.
        /// </summary>
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var _responseHelper = new ResponseHelper();
            var _queryResult = await _seedingMasterTypeService.GetAllData();
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
