/*
 * Exposes token-guarded HTTP endpoints under api/CommonOperation. Three of them pass zip creation
 * and email-processor audit calls straight to ICommonService and wrap the outcome in a
 * ResponseHelper. The fourth builds a PDF for a document chosen by name. It loads the record
 * through the matching service, using the id and the value of GetUserIdFromAccessToken, and
 * adjusts the view model. It then hands the model to a private builder that reads page margins and
 * a file name from configuration and returns a Rotativa ViewAsPdf. Services and settings come in
 * through the constructor and are only read after that.
 */
using Contracts.Common;
using PeldaTec.Contracts;
using PeldaTec.Contracts.Common;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Rotativa.AspNetCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    /// <summary>
    /// Each action carries its own TokenVerify ServiceFilter. Because it is a ServiceFilter, the
    /// filter type is resolved from dependency injection per request and must be registered there.
    /// An action added without the attribute gets no token check from this class.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]

    public class CommonOperationController : BaseController<ICommonService>
    {
        #region Properties declaration

        /// <summary>
        /// Every service field is set once in the constructor. The private builders below also read
        /// _iConfig for margins, switches and file names.
        /// </summary>
        private ICommonService _commonService;
        private readonly ITokenService _tokenService;
        private readonly AppSettings _appSettings;
        private readonly IConfiguration _iConfig;
        private IQuotationHeaderService _quotationHeaderService;
        private IAmendmentService _amendmentService;
        private IFOCService _focService;
        private IDisassemblyService _disassemblyService;
        private IComplaintService _complaintService;
        private IMasterCurrencyService _masterCurrencyService;
        #endregion

        #region Constructor

        /// <summary>
        /// appSettings.Value is read once here, so CreateZipFiles uses the zip, file and virtual
        /// paths that were bound when this controller instance was created.
        /// </summary>
        public CommonOperationController(ICommonService commonService, IMasterCurrencyService masterCurrencyService, IComplaintService complaintService, IDisassemblyService disassemblyService, IFOCService focService, IAmendmentService amendmentService, IQuotationHeaderService quotationHeaderService, ITokenService tokenService, IOptions<AppSettings> appSettings, IConfiguration iConfig)
        {
            _commonService = commonService;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _iConfig = iConfig;
            _quotationHeaderService = quotationHeaderService;
            _amendmentService = amendmentService;
            _focService = focService;
            _disassemblyService = disassemblyService;
            _complaintService = complaintService;
            _masterCurrencyService = masterCurrencyService;
        }
        #endregion

        #region Create Zip Functionality

        /// <summary>
        /// Forwards the body together with the three paths from AppSettings, and returns whatever
        /// the service gives back in Data with Status 200. Any exception from the service is not
        /// caught here.
        /// </summary>
        [HttpPost("CreateZipFiles")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CreateZipFiles([FromBody] ZipAttachmentVM cOPSAttachments)
        {
            var responseHelper = new ResponseHelper();

            var result = await _commonService.CreateZipFiles(cOPSAttachments, _appSettings.ZipPath, _appSettings.FilePath, _appSettings.VirtualPath);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = result;

            return Ok(responseHelper);
        }

        /// <summary>
        /// The parameter has no source attribute, but ApiController infers [FromBody] for a complex
        /// type, so the audit record is read from the JSON body. The response carries no Data.
        /// </summary>
        [HttpPost("EmailProcesserLog")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> EmailProcesserLog(EmailProcesserAudits emailProcesserAudit)
        {
            var responseHelper = new ResponseHelper();

            await _commonService.EmailProcesserLog(emailProcesserAudit);

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";

            return Ok(responseHelper);
        }

        /// <summary>
        /// Returns the service's answer in Data unchanged. This action adds no filtering or
        /// formatting of its own.
        /// </summary>
        [HttpGet("GetLastEmailProcesserLog")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetLastEmailProcesserLog()
        {
            var responseHelper = new ResponseHelper();

            var lastSchedulerTime = await _commonService.GetLastEmailProcesserLog();

            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = "Success";
            responseHelper.Data = lastSchedulerTime;

            return Ok(responseHelper);
        }
        #endregion

        #region PDF Functionality
        /// <summary>
        /// PdfName must match a PdfNames member name exactly, because it is compared to ToString()
        /// with ordinal, case-sensitive equality. printType is not in the route template, so it
        /// binds from the query string, and only the quotation branch reads it.
        /// </summary>
        [HttpPost("printPDF/{id}/{PdfName}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> printPDF(int id, string PdfName, string printType)
        {

            var responseHelper = new ResponseHelper();
            ViewAsPdf pdfresult = null;

            // A quotation PDF covers one quotation type at a time. printType is therefore required
            // here, and a missing or empty value returns 400 before any data is loaded.
            if (PdfName == PdfNames.QuotationHeader.ToString())
            {

                if (string.IsNullOrEmpty(printType))
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Print Type should contain quotation type value";
                    return BadRequest(responseHelper);
                }

                ViewQuotationHeaderByIdVM result = new ViewQuotationHeaderByIdVM();
                // GetDataById_PP is synchronous. Task.FromResult only wraps its finished result,
                // so this await never yields.
                result = await Task.FromResult(_quotationHeaderService.GetDataById_PP(id, GetUserIdFromAccessToken()));

                if (result == null)
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Data not found";
                    return BadRequest(responseHelper);
                }

                if (result != null)
                {
                    // The quotation exists but has no approved discount line of the requested
                    // type, so the action answers HTTP 200 with 204 in the body Status instead of
                    // producing an empty PDF. Passing this check guarantees at least one matching
                    // line, which keeps both Average calls below off an empty sequence.
                    if (!result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails.Select(x => x.SeedingOrderTypeValue).Contains(printType))
                    {
                        responseHelper.Status = 204;
                        responseHelper.Message = "Data not found";
                        return Ok(responseHelper);
                    }
                }


                result.QuotationHistory = result.QuotationHistory.Where(x => x.SeedingQuotationTypeValue == printType).ToList();
                // TotalAmount sums only lines of printType, while TotalDiscount averages
                // DiscountPercentage over all lines because the detail list is narrowed only
                // afterwards. Example: lines PP (amount 100, discount 10) and another type (amount
                // 50, discount 20) with printType "PP" give TotalAmount 100, TotalDiscount 15, and
                // then only the PP line remains.
                result.TotalAmount = result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails.Where(x => x.SeedingOrderTypeValue == printType).Select(x => x.TotalLineAmount).Sum();
                result.TotalDiscount = result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails.Select(x => x.DiscountPercentage).Average();
                // The label becomes, for example, "PP History" and reaches the PDF header through
                // the printType query value built in PDFDownload.
                result.printType = printType + " History";
                // AF and Euro start at 0 and 1, and the branch below overwrites them.
                decimal AF = 0, Euro=1;
                result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails = result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails.Where(x => x.SeedingOrderTypeValue == printType).ToList();
                // The effective-date currency rates serve as fallbacks, used only where the
                // quotation has no stored rate of its own.
                var v = await _masterCurrencyService.GetByEffectiveDate();
                // For PP quotations, GetAverageDisCount receives the already filtered lines and
                // the currency type. It also gets the stored air freight or 0, the stored EuroPP
                // or the effective EuroPP, and the stored EuroRegular or the effective Dollar
                // rate.
                if (printType == QuotationType.PP.ToString())
                {
                    AF = result.AirFreight.HasValue ? result.AirFreight.Value : 0;
                    Euro = result.EuroPP.HasValue ? result.EuroPP.Value : v.EuroPP;
                    result.DiscPer = GetAverageDisCount(printType, result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails, result.EuroRegular.HasValue ? result.EuroRegular.Value : v.Dollar, result.SeedingCurrencyTypeValue, AF, Euro);
                }
                else 
                {
                    // For other types, DiscPer is the plain mean of DiscountPercentage over the
                    // filtered lines. With two lines of 10 and 30 it is 20.
                    Euro = result.EuroQuartley.HasValue ? result.EuroQuartley.Value : v.Euro;
                    result.DiscPer = result.ApprovedDiscountLog.QuotationApprovedDiscountLogDetails.Select(x => x.DiscountPercentage).Average();
                }
              
                // Views are addressed by app-relative path, so moving or renaming the .cshtml file
                // means changing this string as well.
                var viewName = "~/Views/RotativaPDF/QuotationApproval.cshtml";

                pdfresult = PDFDownload(viewName, result);
            }
            else if (PdfName == PdfNames.Amendment.ToString())
            {
                // The amendment, FOC and disassembly branches share one pattern. Each loads by id
                // and user, returns 400 when nothing comes back, sets a fixed header label and
                // builds the PDF with its own builder.
                ViewAmendmentHeaderByIdVM amendmentresult = new ViewAmendmentHeaderByIdVM();
                amendmentresult = await _amendmentService.GetDataById(id, GetUserIdFromAccessToken());

                if (amendmentresult == null)
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Data not found";
                    return BadRequest(responseHelper);
                }

                amendmentresult.printType = "Change Order Request";

                var viewName = "~/Views/RotativaPDF/Amendment.cshtml";

                pdfresult = PDFDownload1(viewName, amendmentresult);

            }
            else if (PdfName == PdfNames.FOC.ToString())
            {

                FOCHeaderByIdVM Focresult = new FOCHeaderByIdVM();
                Focresult = await _focService.GetDataById(id, GetUserIdFromAccessToken());

                if (Focresult == null)
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Data not found";
                    return BadRequest(responseHelper);
                }

                Focresult.printType = "Free Of Cost Approval Format";

                var viewName = "~/Views/RotativaPDF/FOCApproval.cshtml";

                pdfresult = PDFDownload2(viewName, Focresult);
            }
            else if (PdfName == PdfNames.Disassembly.ToString())
            {

                ViewDisassemblyHeaderByIdVM result = new ViewDisassemblyHeaderByIdVM();
                result = await _disassemblyService.GetDataById(id, GetUserIdFromAccessToken());

                if (result == null)
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Data not found";
                    return BadRequest(responseHelper);
                }

                result.printType = "Disassembly Order";

                var viewName = "~/Views/RotativaPDF/DisassemblyApproval.cshtml";

                pdfresult = PDFDownload3(viewName, result);
            }
            else if (PdfName == PdfNames.Complaint.ToString())
            {
                // Complaints get no printType label, because ComplaintPDF takes its switches from
                // configuration instead of linking the header action.
                ComplaintByIdVM result = new ComplaintByIdVM();
                result = await _complaintService.GetDataById(id, GetUserIdFromAccessToken());

                if (result == null)
                {
                    responseHelper.Status = 400;
                    responseHelper.Message = "Data not found";
                    return BadRequest(responseHelper);
                }
                var viewName = "~/Views/RotativaPDF/Complaint.cshtml";

                 pdfresult = ComplaintPDF(viewName, result);
            }

            // ViewAsPdf is an action result, so the view is rendered and converted to PDF only
            // when ASP.NET Core executes the result after this method returns.
            return pdfresult;
        }

        /// <summary>
        /// Builds the quotation PDF on A4 paper. wkhtmltopdf fetches the header as a separate page
        /// from the RotativaPDF Header action, so its URL must be absolute. Passing the protocol
        /// "http" makes Url.Action return an absolute http URL, carrying printType in the query
        /// string and an empty data value.
        /// </summary>
        private ViewAsPdf PDFDownload(string viewName, ViewQuotationHeaderByIdVM viewQuotationHeaderByIdVM)
        {
            string currentBaseUrl = string.Concat(HttpContext.Request.Scheme, "://", HttpContext.Request.Host.Value);

            #region To Add Header to PdF Document
            var actionUrl = Url.Action("Header", "RotativaPDF", new { data = "", printType = viewQuotationHeaderByIdVM.printType }, "http");
            var headerHtmlUrltSwitch = $"--header-html  \"{actionUrl}\" --header-spacing \"0\" ";
            #endregion
           
            // Margins come from the RotativaPDFSettings section, and GetValue<int> yields 0 for a
            // missing key. The top margin gets 15 more so page content starts below the header;
            // for example, a configured MarginTop of 10 becomes 25.
            int marginTop = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15; // 15 for header
            int marginRight = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int marginBottom = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int marginLeft = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");

            // The configuration key is the quote number, an underscore and the view path. When no
            // such key exists, the lookup yields null, which concatenates as empty, so the name is
            // just the timestamp plus .pdf. The timestamp uses hh, the 12-hour hour, with no AM/PM
            // marker.
            string fileDetails = _iConfig.GetValue<string>(viewQuotationHeaderByIdVM.QuoteNumber + "_" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";
            var result = new ViewAsPdf(viewName, currentBaseUrl, viewQuotationHeaderByIdVM)
            {
                PageSize = Rotativa.AspNetCore.Options.Size.A4,
                PageMargins = new Rotativa.AspNetCore.Options.Margins(marginTop, marginRight, marginBottom, marginLeft),
                CustomSwitches = headerHtmlUrltSwitch,
                FileName = fileDetails,
            };

            return result;
        }

        /// <summary>
        /// Runs the same steps as PDFDownload for an amendment, keyed by DocumentNo. A change to
        /// margins or header switches has to be repeated in each of these builders.
        /// </summary>
        private ViewAsPdf PDFDownload1(string viewName, ViewAmendmentHeaderByIdVM amendmentresult)
        {
            string currentBaseUrl = string.Concat(HttpContext.Request.Scheme, "://", HttpContext.Request.Host.Value);

            #region To Add Header to PdF Document
            var actionUrl = Url.Action("Header", "RotativaPDF", new { data = "", printType = amendmentresult.printType }, "http");
            var headerHtmlUrltSwitch = $"--header-html  \"{actionUrl}\" --header-spacing \"0\" ";
            #endregion
            int marginTop = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15; // 15 for header
            int marginRight = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int marginBottom = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int marginLeft = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");

            string fileDetails = _iConfig.GetValue<string>(amendmentresult.DocumentNo + "_" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";
            var result = new ViewAsPdf(viewName, currentBaseUrl, amendmentresult)
            {
                PageSize = Rotativa.AspNetCore.Options.Size.A4,
                PageMargins = new Rotativa.AspNetCore.Options.Margins(marginTop, marginRight, marginBottom, marginLeft),
                CustomSwitches = headerHtmlUrltSwitch,
                FileName = fileDetails,
            };
            return result;
        }

        /// <summary>
        /// Matches PDFDownload1 step for step for FOC records, differing only in the model type it
        /// receives.
        /// </summary>
        private ViewAsPdf PDFDownload2(string viewName, FOCHeaderByIdVM Focresult)
        {
            string currentBaseUrl = string.Concat(HttpContext.Request.Scheme, "://", HttpContext.Request.Host.Value);

            #region To Add Header to PdF Document
            var actionUrl = Url.Action("Header", "RotativaPDF", new { data = "", printType = Focresult.printType }, "http");
            var headerHtmlUrltSwitch = $"--header-html  \"{actionUrl}\" --header-spacing \"0\" ";
            #endregion
            int marginTop = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15; // 15 for header
            int marginRight = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int marginBottom = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int marginLeft = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");

            string fileDetails = _iConfig.GetValue<string>(Focresult.DocumentNo + "_" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";
            var result = new ViewAsPdf(viewName, currentBaseUrl, Focresult)
            {
                PageSize = Rotativa.AspNetCore.Options.Size.A4,
                PageMargins = new Rotativa.AspNetCore.Options.Margins(marginTop, marginRight, marginBottom, marginLeft),
                CustomSwitches = headerHtmlUrltSwitch,
                FileName = fileDetails,
            };
            return result;
        }

        /// <summary>
        /// Matches PDFDownload1 for disassembly records. The local is named pdfresult because
        /// result is already the parameter name.
        /// </summary>
        private ViewAsPdf PDFDownload3(string viewName, ViewDisassemblyHeaderByIdVM result)
        {
            string currentBaseUrl = string.Concat(HttpContext.Request.Scheme, "://", HttpContext.Request.Host.Value);

            #region To Add Header to PdF Document
            var actionUrl = Url.Action("Header", "RotativaPDF", new { data = "", printType = result.printType }, "http");
            var headerHtmlUrltSwitch = $"--header-html  \"{actionUrl}\" --header-spacing \"0\" ";
            #endregion
            int marginTop = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15; // 15 for header
            int marginRight = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int marginBottom = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int marginLeft = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");

            string fileDetails = _iConfig.GetValue<string>(result.DocumentNo + "_" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";
            var pdfresult = new ViewAsPdf(viewName, currentBaseUrl, result)
            {
                PageSize = Rotativa.AspNetCore.Options.Size.A4,
                PageMargins = new Rotativa.AspNetCore.Options.Margins(marginTop, marginRight, marginBottom, marginLeft),
                CustomSwitches = headerHtmlUrltSwitch,
                FileName = fileDetails,
            };
            return pdfresult;
        }

        /// <summary>
        /// Unlike the other builders, this one links no header action. All wkhtmltopdf switches
        /// come from RotativaPDFSettings:CustomSwitches, and the top margin is used as configured,
        /// without the extra 15.
        /// </summary>
        private ViewAsPdf ComplaintPDF(string viewName, ComplaintByIdVM result)
        {
            string currentBaseUrl = string.Concat(HttpContext.Request.Scheme, "://", HttpContext.Request.Host.Value);
            string customSwitches = _iConfig.GetValue<string>("RotativaPDFSettings:CustomSwitches");
            int marginTop = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop");
            int marginRight = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int marginBottom = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int marginLeft = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");

            string fileDetails = _iConfig.GetValue<string>(result.DocumentNo + "_" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";
            var pdfresult = new ViewAsPdf(viewName, currentBaseUrl, result)
            {
                PageSize = Rotativa.AspNetCore.Options.Size.A4,
                PageMargins = new Rotativa.AspNetCore.Options.Margins(marginTop, marginRight, marginBottom, marginLeft),
                CustomSwitches = customSwitches,
                FileName = fileDetails,
            };
            return pdfresult;
        }
        #endregion
    }
}
