using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using PeldaTec.WebApi.Exceptions;
using System;
using Contracts.Common;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Read-only lookups, and both actions require the TokenVerify filter.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class ModuleController : BaseController<IModuleService>
    {
        private IModuleService _moduleService;
        private ITokenService _tokenService;
        public ModuleController(IModuleService moduleService, ITokenService tokenService)
        {
            _moduleService = moduleService;
            _tokenService = tokenService;
        }
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var value = await _moduleService.GetAllData();
            // Only a null result gives 204 with an empty body. A non-null but empty result still
            // returns 200 with it as Data.
            if (value == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = value;
            return Ok(responseHelper);
        }
        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var value = await _moduleService.GetDataById(id);
            // An id with no record answers 204 with an empty body rather than 404.
            if (value == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                return NoContent();
            }
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = value;
            return Ok(responseHelper);
        }
    }
}
