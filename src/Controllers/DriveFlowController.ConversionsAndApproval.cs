/*
 * Three GET endpoints each load one record: a complaint, a free-of-cost header or a disassembly
 * header. Each turns the record into a document, stores it through the common service as a
 * flow-conversion attachment, and returns the record mapped to ConversionToFlow. The complaint is
 * rendered as HTML markup built in code. The other two are rendered to PDF from Razor views by
 * Rotativa, using the PDFDownload helpers, which read page margins from configuration. All three
 * use the storage path, folder, module text and virtual path from _appSettings. A separate PUT
 * endpoint passes an approval event for a record to the drive-flow service.
 */
using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Contracts.Common;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Rotativa.AspNetCore;
using Rotativa.AspNetCore.Options;
namespace PeldaTec.WebApi.Controllers
{
    public partial class DriveFlowController : BaseController<IDriveFlowService>
    {
        /// <summary>
        /// Returns a ConversionToFlow built from a complaint, with a stored HTML summary of the
        /// complaint added to its attachments, or 204 when the complaint is not found.
        /// </summary>
        [HttpGet("getByComplaintId/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> getByComplaintId(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = new ComplaintByIdVM();
            ConversionToFlow conversionToFlow = new ConversionToFlow();
            // GetDataById returns a task, so Task.FromResult(...).Result gives that same task back
            // and the await waits for the service call itself.
            data = await Task.FromResult(_complainService.GetDataById(id)).Result;
            var userId = GetUserIdFromAccessToken();
            if (data != null)
            {
                // Every value is passed through EncodeHtmlText, so text such as "A<B" in a field
                // is written as "A&lt;B" and cannot add markup to the generated document.
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append("<header class='clearfix'>");
                strBuilder.Append("<h1>Complaint Deatil</h1>&nbsp;&nbsp;&nbsp;");
                strBuilder.Append("<div><span>Complaint No : </span>" + EncodeHtmlText(data.DocumentNo) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Date : </span>" + EncodeHtmlText(data.CreatedDate.ToString()) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Complaint Type :</span>" + EncodeHtmlText(data.ComplaintType) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Plant : </span>" + EncodeHtmlText(data.Plant) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Customer Name : </span>" + EncodeHtmlText(data.CustomerName) + "</div>&nbsp;");
                strBuilder.Append("<div><span> Branch : </span>" + EncodeHtmlText(data.Branch) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Sales Order No : </span>" + EncodeHtmlText(data.SalesOrderNo) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Unit Sr. No : </span>" + EncodeHtmlText(data.UnitSerialNumber) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Description Of Unit : </span>" + EncodeHtmlText(data.UnitDescription) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Qty. Affected : </span>" + EncodeHtmlText(data.IsBoxQtyAffected) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Complaint Description : </span>" + EncodeHtmlText(data.Description) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Root Cause : </span>" + EncodeHtmlText(data.RootCause) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Correction : </span>" + EncodeHtmlText(data.Correction) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Corrective Action : </span>" + EncodeHtmlText(data.CorrectiveAction) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Response From Causer : </span>" + EncodeHtmlText(data.CauserResponse) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Responsibility : </span>" + EncodeHtmlText(data.OtherResponsibility) + "</div>&nbsp;");
                strBuilder.Append("<div><span>GCO Min : </span>" + EncodeHtmlText(data.GCOMin) + "</div>&nbsp;");
                strBuilder.Append("<div><span>SRF/ SRS ID : </span>" + EncodeHtmlText(data.SRFSRSId) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Details Of Debit To Branch : </span>" + EncodeHtmlText(data.BranchDebitDetail) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Correction-Plant : </span>" + EncodeHtmlText(data.CorrectionPlant) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Accepted / NotAccepted : </span>" + EncodeHtmlText(data.ComplaintAcceptedStatusValue) + "</div>&nbsp;");
                strBuilder.Append("<div><span>CAPA Date : </span>" + EncodeHtmlText(data.CAPADate) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Complaint Status : </span>" + EncodeHtmlText(data.ComplaintStatusValue) + "</div>&nbsp;");
                strBuilder.Append("<div><span>Transfer To : </span>" + EncodeHtmlText(data.TransporterTerm) + "</div>&nbsp;");
                strBuilder.Append("</div></header><footer></footer>");

                DateFormatConverter dateFormatConverter = new DateFormatConverter(); //GetFormatedDate

                // The markup is saved with the storage root, the flow-conversion folder, the
                // complaint module text, the document number, the caller and the complaint id. The
                // returned attachment record is added to the result below.
                var d = await _commonServiceService.addFlowConversionFile(strBuilder, _appSettings.FilePath, _appSettings.FlowConversionFolderName, _appSettings.ModuleComplaintText, data.DocumentNo, userId, id);

                //updating date
                AttachmentToFlowVM flowattachment = new AttachmentToFlowVM();
                flowattachment = d;
                // Date.Value throws if the stored attachment comes back without a Date, so the
                // service must always set it.
                flowattachment.CreatedDate = dateFormatConverter.FormatDateTime(flowattachment.Date.Value);

                // The mapped object must come with a non-null Attachments list, because the
                // generated file is added to it on the next line.
                conversionToFlow = _mapper.Map<ComplaintByIdVM, ConversionToFlow>(data);
                conversionToFlow.Attachments.Add(flowattachment);
                // Only attachments whose validity value is "valid" in any letter case are kept,
                // and that includes the file just generated. Every attachment must carry a
                // non-null value here, because ToLower is called on each one.
                conversionToFlow.Attachments = conversionToFlow.Attachments.Where(x => x.SeedingValidityTypeValue.ToLower() == "valid").ToList();

                foreach (var attachment in conversionToFlow.Attachments)
                {
                    // Stored paths are made relative to the configured virtual path. For example,
                    // "docs" and "a.html" give "docs/a.html" on a system that uses "/", while a
                    // path that is already rooted is returned unchanged by Path.Combine.
                    attachment.FilePath = Path.Combine(_appSettings.VirtualPath, attachment.FilePath);
                }

                // Detail lines are always returned empty, and the caller becomes the sender of the
                // flow.
                conversionToFlow.Detail = new List<DetailToFlowVM>();
                conversionToFlow.FromEmployeeId = userId;
            }
            // NoContent sends status 204 with no body, so the values set on responseHelper in this
            // branch are not sent to the client.
            if (data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                responseHelper.Data = data;
                return NoContent();
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = conversionToFlow;

                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Returns a ConversionToFlow for a free-of-cost record, with that record rendered as a PDF
        /// approval form and stored as an attachment. Returns 204 when the record is missing.
        /// </summary>
        [HttpGet("getByFocId/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> getByFocId(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            FOCHeaderByIdVM data = new FOCHeaderByIdVM();
            ConversionToFlow conversionToFlow = new ConversionToFlow();
            data = await Task.FromResult(_focService.GetDataById(id)).Result;
            var userId = GetUserIdFromAccessToken();
            if (data != null)
            {
                ViewAsPdf pdf = null;
                // printType goes into the page header through PDFDownload1, where it becomes the
                // typeOfPrint value of the header URL.
                data.printType = "Free Of Cost Approval Format";
                var newViewName = "~/Views/RotativaPDF/FOCApproval.cshtml";
                pdf = PDFDownload1(newViewName, data);
                // BuildFile renders the Razor view with the current ControllerContext and returns
                // the PDF as bytes, which are then saved through addFlowConversionFilePdf.
                var Result = await pdf.BuildFile(ControllerContext);
                DateFormatConverter dateFormatConverter = new DateFormatConverter(); //GetFormatedDate

                var attachment = await _commonServiceService.addFlowConversionFilePdf(Result, _appSettings.FilePath, _appSettings.FlowConversionFolderName, _appSettings.ModuleFOCText, data.DocumentNo, userId, id);
                conversionToFlow = _mapper.Map<FOCHeaderByIdVM, ConversionToFlow>(data);
                // The display date is taken from the stored attachment's Date, so that value must
                // be present.
                attachment.CreatedDate = dateFormatConverter.FormatDateTime(attachment.Date.Value);//GetFormatedDate
                conversionToFlow.Attachments.Add(attachment);
                // The same case-insensitive "valid" filter as in the complaint endpoint. It drops
                // any attachment, including the new PDF, whose validity value is not "valid".
                conversionToFlow.Attachments = conversionToFlow.Attachments.Where(x => x.SeedingValidityTypeValue.ToLower() == "valid").ToList();

                foreach (var attachmentnew in conversionToFlow.Attachments)
                {
                    attachmentnew.FilePath = Path.Combine(_appSettings.VirtualPath, attachmentnew.FilePath);
                }

                conversionToFlow.Detail = new List<DetailToFlowVM>();
                conversionToFlow.FromEmployeeId = userId;
            }
            if (data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                responseHelper.Data = data;
                return NoContent();
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = conversionToFlow;

                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Works like getByFocId but for a disassembly record. It uses the disassembly view,
        /// PDFDownload3 and the disassembly module text for storage.
        /// </summary>
        [HttpGet("getByDisassemblyId/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> getByDisassemblyId(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var data = new ViewDisassemblyHeaderByIdVM();
            ConversionToFlow conversionToFlow = new ConversionToFlow();
            data = await Task.FromResult(_disassemblyService.GetDataById(id)).Result;
            var userId = GetUserIdFromAccessToken();
            if (data != null)
            {
                ViewAsPdf pdf = null;
                // This title is shown in the header that PDFDownload3 adds to each page.
                data.printType = "Disassembly Order";
                var newViewName = "~/Views/RotativaPDF/DisassemblyApproval.cshtml";
                pdf = PDFDownload3(newViewName, data);
                var Result = await pdf.BuildFile(ControllerContext);
                DateFormatConverter dateFormatConverter = new DateFormatConverter(); //GetFormatedDate

                // The PDF bytes are stored under the disassembly module text together with the
                // document number, the caller and the record id.
                var attachment = await _commonServiceService.addFlowConversionFilePdf(Result, _appSettings.FilePath, _appSettings.FlowConversionFolderName, _appSettings.ModuleDisassemblyText, data.DocumentNo, userId, id);
                conversionToFlow = _mapper.Map<ViewDisassemblyHeaderByIdVM, ConversionToFlow>(data);
                attachment.CreatedDate = dateFormatConverter.FormatDateTime(attachment.Date.Value);//GetFormatedDate
                conversionToFlow.Attachments.Add(attachment);
                // Attachments whose validity value is not "valid" in any letter case are removed
                // before paths are made relative to the virtual path.
                conversionToFlow.Attachments = conversionToFlow.Attachments.Where(x => x.SeedingValidityTypeValue.ToLower() == "valid").ToList();

                foreach (var attachmentnew in conversionToFlow.Attachments)
                {
                    attachmentnew.FilePath = Path.Combine(_appSettings.VirtualPath, attachmentnew.FilePath);
                }

                conversionToFlow.Detail = new List<DetailToFlowVM>();
                conversionToFlow.FromEmployeeId = userId;
            }
            if (data == null)
            {
                responseHelper.Status = StatusCodes.Status204NoContent;
                responseHelper.Message = "Data not found";
                responseHelper.Data = data;
                return NoContent();
            }
            else
            {
                responseHelper.Status = StatusCodes.Status200OK;
                responseHelper.Message = "Get Data Successfully";
                responseHelper.Data = conversionToFlow;

                return Ok(responseHelper);
            }
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string and formats other values with the
        /// current culture. HtmlEncode then escapes characters such as &lt;, &gt;, &amp; and
        /// quotes.
        /// </summary>
        private static string EncodeHtmlText(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// Builds a Rotativa A4 PDF result for the free-of-cost view, with a header page fetched by
        /// URL and margins taken from configuration.
        /// </summary>
        private ViewAsPdf PDFDownload1(string viewName, FOCHeaderByIdVM Focresult)
        {
            string rootUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value;

            // An absolute URL to RotativaPDF/Header with typeOfPrint in the query. The
            // --header-html switch makes the PDF engine load that page as the header of every
            // page, and --header-spacing 0 sets no gap below it.
            var headerUrl = Url.Action("Header", "RotativaPDF", new { area = "", typeOfPrint = Focresult.printType }, "http");
            var customSwitches = string.Format("--header-html  \"{0}\" " +
              "--header-spacing \"0\" ", headerUrl);

            // The top margin is 15 more than the configured value, to make room for the header; a
            // configured 10 gives 25. Any margin key that is missing reads as 0.
            int topval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15;
            int rightval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int bottomval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int leftval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");
            // The name is the configuration value stored under a key made of the document number,
            // "_" and the view path. A timestamp is appended as day, month, year, 12-hour hour,
            // minutes and seconds, followed by ".pdf".
            string pdfFileName = _iConfig.GetValue<string>(Focresult.DocumentNo + "_" + viewName) + System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf"; ;

            return new ViewAsPdf(viewName, rootUrl, Focresult)
            {
                PageSize = Size.A4,
                PageMargins = new Margins(topval, rightval, bottomval, leftval),
                CustomSwitches = customSwitches,
                FileName = pdfFileName
            };
        }

        /// <summary>
        /// Same PDF setup as PDFDownload1, applied to an amendment view model: a header URL built
        /// from its printType, configured margins with 15 added at the top, and a timestamped file
        /// name.
        /// </summary>
        private ViewAsPdf PDFDownload(string viewName, ViewAmendmentHeaderByIdVM data)
        {
            string rootUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value;

            var headerUrl = Url.Action("Header", "RotativaPDF", new { area = "", typeOfPrint = data.printType }, "http");
            var customSwitches = string.Format("--header-html  \"{0}\" " +
              "--header-spacing \"0\" ", headerUrl);
            int topval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15;
            int rightval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int bottomval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int leftval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");
            string pdfFileName = _iConfig.GetValue<string>(data.DocumentNo + "_" + viewName) + System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf"; ;


            return new ViewAsPdf(viewName, rootUrl, data)
            {
                PageSize = Size.A4,
                PageMargins = new Margins(topval, rightval, bottomval, leftval),
                CustomSwitches = customSwitches,
                FileName = pdfFileName
            };
        }

        /// <summary>
        /// Same PDF setup as PDFDownload1, applied to a disassembly view model. It is called by
        /// getByDisassemblyId.
        /// </summary>
        private ViewAsPdf PDFDownload3(string viewName, ViewDisassemblyHeaderByIdVM result)
        {
            string rootUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value;

            var headerUrl = Url.Action("Header", "RotativaPDF", new { area = "", typeOfPrint = result.printType }, "http");
            var customSwitches = string.Format("--header-html  \"{0}\" " +
              "--header-spacing \"0\" ", headerUrl);
            // As in the other builders, the top margin is the configured value plus 15 so the
            // header page fits above the body.
            int topval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginTop") + 15;
            int rightval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginRight");
            int bottomval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginBottom");
            int leftval = _iConfig.GetValue<int>("RotativaPDFSettings:MarginLeft");
            string pdfFileName = _iConfig.GetValue<string>(result.DocumentNo + "_" + viewName) + System.DateTime.Now.ToString("ddMMyyyyhhmmss") + ".pdf"; ;


            return new ViewAsPdf(viewName, rootUrl, result)
            {
                PageSize = Size.A4,
                PageMargins = new Margins(topval, rightval, bottomval, leftval),
                CustomSwitches = customSwitches,
                FileName = pdfFileName
            };
        }

        /// <summary>
        /// Records an approval event with remarks against a record on behalf of the calling user,
        /// and replies with the service's message and the id.
        /// </summary>
        [HttpPut("ChangeApprovalStatus")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> ChangeApprovalStatus(int id, string SeedingApprovalEventValue, string remarks)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            var userId = (int)GetUserIdFromAccessToken();
            // Whatever outcome the service reports is passed back only through its Message. This
            // endpoint itself always answers with status 200.
            var response = await _driveFlowService.ChangeApprovalStatus(id, userId, SeedingApprovalEventValue, remarks);
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = response.Message;
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
    }
}
