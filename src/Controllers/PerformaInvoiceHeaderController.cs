using PeldaTec.Contracts;
using Microsoft.AspNetCore.Mvc;
using Contract.Common;
using PeldaTec.WebApi.Helpers;
using PeldaTec.WebApi.Filters;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using System.Dynamic;
using Rotativa.AspNetCore;
using Rotativa.AspNetCore.Options;
using Microsoft.Extensions.Configuration;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PerformaInvoiceHeaderController : BaseController<IPerformaInvoiceHeaderService>
    {
        private IPerformaInvoiceHeaderService _performaInvoiceHeaderService;
        private readonly IRepository<MasterCustomer> _masterCustomer;
        private readonly IRepository<MasterState> _masterState;
        private readonly IConfiguration _iConfig;

        public PerformaInvoiceHeaderController(IPerformaInvoiceHeaderService performaInvoiceHeaderService,IConfiguration iConfig, IUnitOfWork unitOfWork)
        {
            _performaInvoiceHeaderService = performaInvoiceHeaderService;
            _iConfig = iConfig;
            _masterCustomer = unitOfWork.GetRepository<MasterCustomer>();
            _masterState = unitOfWork.GetRepository<MasterState>();
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper ResponseHelper = new ResponseHelper();
            ViewPerformaInvoiceHeaderByIdVM result = new ViewPerformaInvoiceHeaderByIdVM();
            // Only an explicit true passes the caller's user id to the lookup. Null or false uses
            // the lookup by id alone.
            if (editable.HasValue && editable.Value == true)
            {
                result = await Task.FromResult(_performaInvoiceHeaderService.GetDataById(id, GetUserIdFromAccessToken()));
            }
            else
            {
                result = await Task.FromResult(_performaInvoiceHeaderService.GetDataById(id));
            }

            // A null result returns 204 with an empty body. The ResponseHelper filled in here is
            // never sent.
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

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add(CreatePerformaInvoiceHeaderVM createPerformaInvoiceHeaderVM)
        {
            ResponseHelper ResponseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                ResponseHelper.Status = Microsoft.AspNetCore.Http.StatusCodes.Status424FailedDependency;
                ResponseHelper.Message = "Failed request";
                return BadRequest(ResponseHelper);
            }

            // .Value throws if the token carries no user id. This relies on TokenVerify having
            // checked the token first.
            int UserId = GetUserIdFromAccessToken().Value;
            var result = await _performaInvoiceHeaderService.Create(createPerformaInvoiceHeaderVM, UserId);
            // Save runs before the id is read back and the header is loaded again. The PDF is
            // built from that reloaded data, not from the request model.
            await _performaInvoiceHeaderService.Save();
            int id = result.Id;
            ViewPerformaInvoiceHeaderByIdVM performaInvoiceHeaderResult = new ViewPerformaInvoiceHeaderByIdVM();
            performaInvoiceHeaderResult = _performaInvoiceHeaderService.GetDataById(id, UserId);
            // Null and 0 both mean there is no ship-to customer. In that case the ship-to fields
            // keep whatever GetDataById returned.
            if(performaInvoiceHeaderResult.ShipToPartyCustomerId != null && performaInvoiceHeaderResult.ShipToPartyCustomerId!=0)
            {
                var cutstomer = _masterCustomer.Find(x => x.Id == performaInvoiceHeaderResult.ShipToPartyCustomerId);
                var state = _masterState.Find(x => x.Id == cutstomer.MasterStateId);
                performaInvoiceHeaderResult.ShippingAddress = cutstomer.ShippingAddress;
                performaInvoiceHeaderResult.ShipToPartyCustomer = cutstomer.Name;
                performaInvoiceHeaderResult.ShipToPartyGstNo = cutstomer.GstNo;
                performaInvoiceHeaderResult.ShipToPartyPanNo = cutstomer.PanNo;
                performaInvoiceHeaderResult.ShipToPartyState = state.Name;
                performaInvoiceHeaderResult.ShipToPartyStateCode = state.SapCode;
            }
            string viewName = "~/Views/RotativaPDF/PerformaInvoice.cshtml";
            ViewAsPdf resultPDF = PDFDownload(viewName, performaInvoiceHeaderResult);
            return resultPDF; 
        }

        /// <summary>
        /// Builds an A4 PDF of the view. Margins and extra switches come from the
        /// RotativaPDFSettings section. GetValue&lt;int&gt; yields 0 for a margin key that is
        /// absent.
        /// </summary>
        private Rotativa.AspNetCore.ViewAsPdf PDFDownload(string viewName, ViewPerformaInvoiceHeaderByIdVM viewPerformaInvoiceHeaderByIdVM)
        {
            var url = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value;
            int topMargin = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop");
            int rightMargin = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int bottomMargin = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int leftMargin = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");
            string customSwitch = _iConfig.GetValue<string>("RotativaPDFSettings:CustomSwitches");
            // The name ends with local time in ddMMyyyyhhmmss form plus ".pdf", e.g.
            // 05032024023015.pdf. Here hh is the 12-hour clock.
            string fileName = _iConfig.GetValue<string>(viewPerformaInvoiceHeaderByIdVM.QuoteNumber + "_" + viewName) + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf";
            ViewAsPdf resultPDF = new ViewAsPdf(viewName, url, viewPerformaInvoiceHeaderByIdVM)
            {
                PageSize = Size.A4,
                PageMargins = new Margins(topMargin, rightMargin, bottomMargin, leftMargin),
                CustomSwitches = customSwitch,
                FileName = fileName
            };
            return resultPDF;
        }
    }
}
