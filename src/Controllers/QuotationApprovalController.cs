using PeldaTec.Contracts;
using Microsoft.AspNetCore.Mvc;
using Contracts.Common;
using PeldaTec.WebApi.Helpers;
using Microsoft.Extensions.Options;
using PeldaTec.WebApi.Filters;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class QuotationApprovalController : BaseController<IQuotationApprovalService>
    {
        private IQuotationApprovalService _quotationApprovalService;
        private ITokenService _tokenService;

        private readonly AppSettings _appSettings;


        public QuotationApprovalController(IQuotationApprovalService quotationApprovalService, ITokenService tokenService, IOptions<AppSettings> appSettings)
        {
            _quotationApprovalService = quotationApprovalService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }

        [HttpGet]
        [Route("GetPendingApprovalByQuotationType/{QuotationTypeValue}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPendingApprovalByQuotationType(string QuotationTypeValue)
        {
            ResponseHelper ResponseHelper = new ResponseHelper();
            List<QuotationApprovalVM> result = new List<QuotationApprovalVM>();

            // Any role other than the configured admin role text gets only the approvals tied to
            // its own user id. Admins get every pending approval of that type.
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                result = await _quotationApprovalService.GetPendingApprovalByQuotationTypeData(QuotationTypeValue, GetUserIdFromAccessToken());
            }
            else
            {
                result = await _quotationApprovalService.GetPendingApprovalByQuotationTypeData(QuotationTypeValue);
            }

            // An empty list still returns 200 with the list in Data.
            ResponseHelper.Status = 200;
            ResponseHelper.Message = "Get Data Successfully";
            ResponseHelper.Data = result;
            return Ok(ResponseHelper);
        }

        [HttpGet("{id}/{QuotationTypeValue}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, string QuotationTypeValue)
        {
            ResponseHelper ResponseHelper = new ResponseHelper();

            QuotationApprovalByIdVM result = await _quotationApprovalService.GetByIdByQuotationTypeData(id, QuotationTypeValue);

            // A null result returns 204 with an empty body. The ResponseHelper filled below is not
            // sent.
            if (result == null)
            {
                ResponseHelper.Status = 204;
                ResponseHelper.Message = "Data not found";
                ResponseHelper.Data = result;
                return NoContent();
            }

            ResponseHelper.Status = 200;
            ResponseHelper.Message = "Get Data Successfully";
            ResponseHelper.Data = result;
            return Ok(ResponseHelper);
        }
    }
}
