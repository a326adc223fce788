using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MailLogCOPSController : BaseController<global::PeldaTec.Contracts.IMailLogCOPSService>
    {
        private global::PeldaTec.Contracts.IMailLogCOPSService _mailLogCOPSService;
        private ITokenService _tokenService;

        public MailLogCOPSController(global::PeldaTec.Contracts.IMailLogCOPSService mailLogCOPSService,ITokenService tokenService)
        {
            _mailLogCOPSService = mailLogCOPSService;
            _tokenService = tokenService;
        }

        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public  async Task<IActionResult> GetAlls()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // Always answers 200 with whatever the service returns, including an empty result.
            var result =await  _mailLogCOPSService.GetAllData();
            var data = result;
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpGet("{mailUid}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetMailLogCOPSByMailUid(string mailUid)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            // No not-found branch exists, so a mailUid without a match still answers 200 with the
            // service's result as Data.
            var result = await _mailLogCOPSService.GetMailLogCOPSByMailUid(mailUid);
            var data = result;
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreateMailLogCOPSVM createMailLogCOPSVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if(!ModelState.IsValid)
            {
                // The body reports 424 while the HTTP response itself is 400.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // Create receives the token's user id, and Save runs after it completes.
            await _mailLogCOPSService.Create(createMailLogCOPSVM, GetUserIdFromAccessToken());
            await _mailLogCOPSService.Save();
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Record successfully created";
            // Data echoes the submitted view model, not anything returned by Create.
            responseHelper.Data = createMailLogCOPSVM;
            return Ok(responseHelper);
        }

    }
}
