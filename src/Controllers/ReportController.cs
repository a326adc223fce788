/*
 * Exposes report queries as POST endpoints under api/Report. Each action takes a filter model from
 * the request body and passes it to IReportService. Eight of the ten actions also pass the
 * configured virtual path, and all ten pass the caller's user id read from the access token and
 * the PostgreSQL connection string. Each result is wrapped in a ResponseHelper with Status 200 and
 * Message "Success". Every action carries the TokenVerify service filter, which runs before the
 * action body. Exceptions from the service are not caught here.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Common;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ReportController : BaseController<IReportService>
    {
        /// <summary>
        /// The report service that every action forwards to; it is set once in the constructor.
        /// </summary>
        private IReportService _reportService;
        private readonly IConfiguration _iConfig;
        private readonly ConnectionStrings _connectionStrings;
        private readonly AppSettings _appSettings;
        private readonly global::Contracts.Common.ITokenService _tokenService;
        /// <summary>
        /// The option values are read through .Value once, here, and kept in fields, so every
        /// action reads the same settings objects.
        /// </summary>
        public ReportController(Contract.Common.IUnitOfWork unitOfWork, IReportService reportService, IOptions<ConnectionStrings> connectionStrings, IConfiguration iConfig, global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings) : base()
        {
            this._tokenService = tokenService;
            _appSettings = appSettings.Value;
            _iConfig = iConfig;
            _connectionStrings = connectionStrings.Value;
            _reportService = reportService;
        }

        /// <summary>
        /// Returns the complaint report for the filters in the body. The service receives, in
        /// order: the filter, the virtual path, the caller's user id and the connection string.
        /// </summary>
        [HttpPost("GetComplaintReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetComplaintReport([FromBody] ComplaintMasterReport complaintMasterReport)
        {
            ResponseHelper responseHelper = new();

            // GetUserIdFromAccessToken is inherited from BaseController, so the user id comes from
            // the request's token and never from the body.
            var data = await _reportService.GetComplaintReport(complaintMasterReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }


        /// <summary>
        /// Returns the amendment report; its arguments follow the same order as GetComplaintReport.
        /// </summary>
        [HttpPost("GetAmendmentReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAmendmentReport([FromBody] AmendmentReport amendmentReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetAmendmentReport(amendmentReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }


        /// <summary>
        /// Returns the quotation report, with the body bound to QuotationReportVM.
        /// </summary>
        [HttpPost("GetQuotationReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetQuotationReport([FromBody] QuotationReportVM quotationReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetQuotationReport(quotationReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns the disassembly report for the posted filter.
        /// </summary>
        [HttpPost("GetDisassemblyReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetDisassemblyReport([FromBody] DisassemblyReport disassemblyReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetDisassemblyReport(disassemblyReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns the customer master report for the posted filter.
        /// </summary>
        [HttpPost("GetCustomerMasterReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetCustomerMasterReport([FromBody] CustomerMasterReport customerMasterReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetCustomerMasterReport(customerMasterReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns the FOC report for the posted filter.
        /// </summary>
        [HttpPost("GetFOCReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetFOCReport([FromBody] FOCReport focReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetFOCReport(focReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns the COPS report; the COPSReport body is passed through unchanged.
        /// </summary>
        [HttpPost("GetCopsReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetCopsReport([FromBody] COPSReport copsReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetCopsReport(copsReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// The route and action say DriveFlow, but the service method called is GetDriveflowReport.
        /// </summary>
        [HttpPost("GetDriveFlowReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetDriveFlowReport([FromBody] DriveFlowReport driveFlowReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetDriveflowReport(driveFlowReport, _appSettings.VirtualPath,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns COPS dashboard data. Unlike the report actions, no virtual path is passed; only
        /// the filter, the user id and the connection string.
        /// </summary>
        [HttpPost("GetCopsDashboard")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetCopsDashboard([FromBody] COPSDashboard copsReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetCopsDashboard(copsReport, GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns the caller's working report. Like the dashboard, it omits the virtual path, so
        /// the service gets the filter, the user id and the connection string.
        /// </summary>
        [HttpPost("GetMyWorkingReport")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetMyWorkingReport([FromBody] DriveFlowWorkingReport driveFlowWorkingReport)
        {
            ResponseHelper responseHelper = new();

            var data = await _reportService.GetMyWorkingReport(driveFlowWorkingReport,GetUserIdFromAccessToken(), _connectionStrings.PostgreSQL);
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = data;
            return Ok(responseHelper);
        }
    }
}
