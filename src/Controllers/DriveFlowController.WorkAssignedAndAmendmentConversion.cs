/*
 * Serves two drive-flow endpoints. The first reassigns flow records to an employee and can email a
 * notice for each transferred record. The second turns an amendment into a flow-conversion model:
 * it renders the amendment to a PDF, stores the PDF as a file, maps the amendment data, and
 * returns the attachments with their paths resolved. Both endpoints read the caller's user id from
 * the access token.
 */
using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Helpers;
using LoggerService;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    public partial class DriveFlowController : BaseController<IDriveFlowService>
    {


        [HttpPost("WorkAssigned")]
        public async Task<IActionResult> WorkAssigned(WorkAssignVM workAssignVM)
        {
            var result = new ResponseHelper();
            // Reading Value on the nullable id throws when the token carries no user id, and this
            // happens before the model is validated.
            int userId = GetUserIdFromAccessToken().Value;

            if (!ModelState.IsValid)
            {
                // The body carries 424, but BadRequest sends HTTP 400.
                result.Status = StatusCodes.Status424FailedDependency;
                result.Message = "Failed request";
                return BadRequest(result);
            }


            var resultData = await _driveFlowService.WorkAssigned(workAssignVM, userId);
            // Changes are saved before any mail is sent, so the transfer is already stored if a
            // send later fails.
            await _driveFlowService.Save();

            // Mail goes out only when the FlowTransfer template is active for the configured flow
            // module.
            if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFlowText, "FlowTransfer"))
            {
                // Each record sends one mail to the same address, the employee given by
                // MasterEmployeeId, while ReceiverName comes from that record's WaitingUserId.
                foreach (var result1 in resultData)
                {
                    var employee = new MailRequest
                    {
                        ToEmail = _employeeRepository.Query().Where(x => x.Id == workAssignVM.MasterEmployeeId).FirstOrDefault().Email
                    };
                    var subsParameter = new MailRequestBody
                    {
                        DocNo = result1.DocumentNo,
                        UserName = GetUserNameFromAccessToken(),
                        ReceiverName = _employeeRepository.Query().FirstOrDefault(x => x.Id == result1.WaitingUserId)?.Name,
                        ModuleId = 3,
                        EmailTEmplateName = "FlowTransfer",
                        Subject = result1.Subject,
                        LastComment = result1.Comment,
                        OrderNO = result1.OrderNumber,
                        LoggedInUser = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault()?.Name,
                        ServerPath = _appSettings.ServerPath

                    };
                    // The template service builds the subject and body from the same parameters
                    // that are passed to the send.
                    employee.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(subsParameter);
                    employee.Body = await _configureEmailTemplateService.GetBodyByModuleId(subsParameter);

                    await _mailService.SendEmailAsync(employee, GetEmailSetting(_appSettings), subsParameter);

                }
            }
            result.Status = StatusCodes.Status200OK;
            result.Message = "Record successfully transferred";
            // The response echoes the request model rather than the records returned by the
            // service.
            result.Data = workAssignVM;
            return Ok(result);
        }

        [HttpGet]
        [Route("AmendmentToFlowConversionGetById/{id}")]
        public async Task<IActionResult> AmendmentToFlowConversionGetById(int id)
        {
            var result = new ResponseHelper();
            var data = new ViewAmendmentHeaderByIdVM();
            var convertToFlow = new ConversionToFlow();
            data = await _amendmentService.GetDataById(id);
            int? _UserId = GetUserIdFromAccessToken();
            if (data != null)
            {
                Rotativa.AspNetCore.ViewAsPdf viewAsPdf = null;

                data.printType = "Change Order Request";
                var viewName = "~/Views/RotativaPDF/Amendment.cshtml";
                viewAsPdf = PDFDownload(viewName, data);
                // The PDF is rendered within the current controller context so the Razor view
                // resolves.
                byte[] abc1 = await viewAsPdf.BuildFile(ControllerContext);


                // Indexing Details[0] needs at least one detail. For example, short names BK and
                // AT with OANo 55 give BK_AT_55, and with no amendment type the name is BK_55.
                string fileName = _backupTypeRepository.Find(x => x.Id == data.MasterBackupTypeId).ShortName
                        + (data.Details[0].MasterAmendmentTypeId.HasValue ? ("_" + _amendmentTypeRepository.Find(x => x.Id == data.Details[0].MasterAmendmentTypeId).ShortName) : "") + '_' + data.OANo;
                var date = new DateFormatConverter();
                var addResponse = await _commonServiceService.addFlowConversionFilePdf(
                    abc1,
                    _appSettings.FilePath,
                    _appSettings.FlowConversionFolderName,
                    _appSettings.ModuleAmendmentText,
                    data.DocumentNo, _UserId, id, fileName
                   );
                var attachment = addResponse;
                convertToFlow = _mapper.Map<ConversionToFlow>(data);
                // Date.Value needs the stored attachment to carry a date.
                attachment.CreatedDate = date.FormatDateTime(attachment.Date.Value);

                // The new PDF is added before the filter, so it is kept only if its
                // SeedingValidityTypeValue is "valid", ignoring case.
                convertToFlow.Attachments.Add(attachment);

                // remove invalid seeding attachments from atachment of Backup And Rectification
                convertToFlow.Attachments = convertToFlow.Attachments.Where(x => x.SeedingValidityTypeValue.ToLower() == "valid").ToList();
                foreach (var paths in convertToFlow.Attachments)
                {
                    // Stored relative paths become paths under the configured virtual path.
                    paths.FilePath = Path.Combine(_appSettings.VirtualPath, paths.FilePath);
                }

                // Detail is reset to an empty list whatever the mapping produced.
                convertToFlow.Detail = new List<DetailToFlowVM>();
                convertToFlow.FromEmployeeId = _UserId;
            }
            // NoContent sends an empty 204, so the message set here is never returned.
            if (data == null)
            {
                result.Status = StatusCodes.Status204NoContent;
                result.Message = "Data not found";
                result.Data = data;
                return NoContent();
            }

            result.Status = StatusCodes.Status200OK;
            result.Message = "Get Data Successfully";
            result.Data = convertToFlow;
            return Ok(result);
        }
    }
}
