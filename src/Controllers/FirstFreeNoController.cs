/*
 * Handles a token-checked GET that returns the last number the service reports for a module id,
 * wrapped in a ResponseHelper.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class FirstFreeNoController : BaseController<IFirstFreeNoService>
    {
        private IFirstFreeNoService _firstFreeNoService;
        private global::Contracts.Common.ITokenService _tokenService;
        public FirstFreeNoController(IFirstFreeNoService firstFreeNoService, global::Contracts.Common.ITokenService tokenService)
        {
            _firstFreeNoService = firstFreeNoService;
            _tokenService = tokenService;
        }

        [HttpGet("{moduleId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetLastNoByModuleId(int moduleId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // The service result is passed through unchanged, with no null or not-found check, so
            // the reply is 200 whatever comes back.
            var data = await _firstFreeNoService.GetLastNoByModuleId(moduleId);

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;

            return Ok(responseHelper);
        }
    }
}
