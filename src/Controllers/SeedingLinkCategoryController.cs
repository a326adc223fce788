/*
 * Answers GET api/SeedingLinkCategory/getalls with the full result of the link-category service's
 * GetAllData, wrapped in a ResponseHelper whose Status, Message and Data are filled before Ok
 * sends it. Requests reach the action only after the TokenVerify filter passes them.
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
    public class SeedingLinkCategoryController : BaseController<ISeedingLinkCategoryService>
    {
        private ISeedingLinkCategoryService _seedingLinkCategoryService;
        private ITokenService _tokenService;
        public SeedingLinkCategoryController(ISeedingLinkCategoryService seedingLinkCategoryService, ITokenService tokenService)
        {
            _seedingLinkCategoryService = seedingLinkCategoryService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls()
        {
            var _responseHelper = new ResponseHelper();
            var _queryResult = await _seedingLinkCategoryService.GetAllData();
            // The body status is hard-coded to 200 to match Ok, and an exception from GetAllData
            // escapes the action before any envelope is returned.
            _responseHelper.Status = 200;
            _responseHelper.Message = "Get Data Successfully";
            _responseHelper.Data = _queryResult;
            return Ok(_responseHelper);
        }
    }
}
