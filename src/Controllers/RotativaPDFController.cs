/*
 * Renders Razor views for quotations, and serves a quotation as a PDF through Rotativa. Three
 * anonymous GET actions return plain views named after the action. GetById loads a quotation's
 * data through the quotation header service and hands it to PDFDownload. PDFDownload builds a
 * ViewAsPdf whose page margins, extra switches and file-name prefix all come from configuration.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class RotativaPDFController : Controller
    {
        private readonly AppSettings _appSettings;
        private readonly IConfiguration _iConfig;
        IQuotationHeaderService _quotationHeaderService;
        /// <summary>
        /// This helper is never written to by the shown actions.
        /// </summary>
        private ResponseHelper responseHelper = new ResponseHelper();

        public RotativaPDFController(IOptions<AppSettings> appSettings, IConfiguration iConfig, IQuotationHeaderService quotationHeaderService)
        {
            _iConfig = iConfig;
            _appSettings = appSettings.Value;
            _quotationHeaderService = quotationHeaderService;
        }

        [HttpGet("QuotationHeader")]

        [AllowAnonymous]
        public ActionResult QuotationHeader()
        {
            return View();
        }

        [HttpGet("QuotationFooter")]

        [AllowAnonymous]
        public ActionResult QuotationFooter()
        {
            return View();
        }

        [HttpGet("Header")]

        [AllowAnonymous]
        public ActionResult Header()
        {
            return View();
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id)
        {
            Rotativa.AspNetCore.ViewAsPdf pdf;
            ViewQuotationHeaderByIdVM viewQuotationHeaderByIdVM = new();
            var PdfView = "~/Views/RotativaPDF/QuotationGenerate.cshtml";

            // Task.FromResult wraps a synchronous call, so GetDataById runs to completion before
            // the await.
            viewQuotationHeaderByIdVM = await Task.FromResult(_quotationHeaderService.GetDataById(id));

            pdf = PDFDownload(PdfView, viewQuotationHeaderByIdVM);
            return pdf;
        }

        private Rotativa.AspNetCore.ViewAsPdf PDFDownload(string viewName, ViewQuotationHeaderByIdVM viewQuotationHeaderByIdVM)
        {
            var reqScheme = this.HttpContext.Request.Scheme;
            var reqValue = this.HttpContext.Request.Host.Value;
            string weburl = reqScheme + "://" + reqValue;

            var customSwitches = _iConfig.GetValue<string>("RotativaPDFSettings:CustomSwitches");
            // The margins use GetValue<int>, so a missing key gives 0.
            var marginTop = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop");
            var marginRight = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            var marginBottom = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            var marginLeft = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");

            // The prefix is looked up under a key that ends in the full view path. A missing
            // prefix is null and adds nothing, so the name begins with the timestamp. The "hh"
            // format is a 12-hour clock with no AM/PM marker, so 14:07:09 becomes "020709".
            var filename = _iConfig.GetValue<string>("CGDPDFDownloadNamePrefix:" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";

            Rotativa.AspNetCore.ViewAsPdf pdf = new Rotativa.AspNetCore.ViewAsPdf(viewName, weburl, viewQuotationHeaderByIdVM)
            {
                PageSize = Rotativa.AspNetCore.Options.Size.A4,
                PageMargins = new Rotativa.AspNetCore.Options.Margins(marginTop, marginRight, marginBottom, marginLeft),
                CustomSwitches = customSwitches,
                FileName = filename
            };

            return pdf;

        }
    }
}
