/*
 * Sends flow-related email notifications and returns paged work-assignment data.
 * SendFlowReminderNotification takes the reminder records from the drive flow service. For each
 * one whose time slot has passed and which is not yet marked sent, it emails the flow's creator
 * and then marks the reminder sent. SendPendingApprovalNotification keeps approvals older than a
 * configured day count and emails each waiting employee, plus that employee's disassembly approver
 * when one is set and is a different person. Both notification actions send mail only when their
 * named template is active, but return their data with status 200 either way.
 */
using AutoMapper;
using Contract.Common;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Wordprocessing;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.Payload;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using AllModules = PeldaTec.PeldaTec.WebApi.Helpers.EnumList.ModuleEnum;
using LoggerService;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileSystemGlobbing.Internal.PatternContexts;
using Rotativa.AspNetCore;
using System.Data;
using System.Globalization;

namespace PeldaTec.WebApi.Controllers
{
    public partial class DriveFlowController : BaseController<IDriveFlowService>
    {
        [HttpGet("SendFlowReminderNotification")]
        public async Task<IActionResult> SendFlowReminderNotification()
        {
            var responsePayload = new ResponseHelper();
            // Read once before the loop so every reminder is checked against the same moment; only
            // its time of day is used, so the date plays no part.
            DateTime currentDateTime = DateTime.Now;
            var results = await _driveFlowService.SendFlowReminderNotification();
            var userId = GetUserIdFromAccessToken();
            if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFlowText, "FlowReminder"))
            {
                foreach (var item in results)
                {
                    // A time slot that doesn't match the "hh:mm tt" pattern is skipped: no email
                    // is sent and it is not marked.
                    if (DateTime.TryParseExact(item.TimeSlot, "hh:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime reminderDateTime))
                    {
                        var reminderTime = reminderDateTime.TimeOfDay;
                        // For example, a slot of "02:30 PM" parses to 14:30. A call at 14:45 sends
                        // the reminder, while a call at 14:15 leaves it for a later call. The sent
                        // flag set below stops any later call from sending it again.
                        if (currentDateTime.TimeOfDay >= reminderTime && item.IsReminderSent == false)
                        {
                            MailRequest mailRequest = new MailRequest();
                            MailRequestBody mailRequestBody = new MailRequestBody();
                            // The recipient is the employee whose user id created the flow; the
                            // result is used without a null check.
                            var employeeData = _employeeRepository.Find(x => x.UserId == item.CreatedBy);
                            mailRequestBody.DocNo = item.FlowNumber;
                            mailRequestBody.Subject = item.FlowSubject;
                            mailRequest.ToEmail = employeeData.Email;


                            mailRequestBody.ReceiverName = employeeData.Name;
                            mailRequestBody.ModuleId= (int)AllModules.Flow;
                            mailRequestBody.EmailTEmplateName = "FlowReminder";
                            mailRequestBody.ServerPath = _appSettings.ServerPath;
                            mailRequestBody.Message = item.Message;
                            // Resolves to the caller's employee name, or null when no employee has
                            // the token's user id.
                            mailRequestBody.LoggedInUser = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault()?.Name;

                            // The subject and body are built from the template using the fields
                            // set above, so those fields must be filled in before these calls.
                            mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                            mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);

                            await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);

                            // The reminder is marked only after the send has finished, so if
                            // sending throws, it stays unsent and can go out on a later call.
                            await _driveFlowReminderService.UpdateReminderSentById(item.Id);
                        }
                    }
                }
            }

            responsePayload.Status = 200;
            responsePayload.Message = "Get Data Successfully";
            responsePayload.Data = results;
            return Ok(responsePayload);
        }

        [HttpGet("SendPendingApprovalNotification")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> SendPendingApprovalNotification(int? employeeId)
        {
            var responsePayload = new ResponseHelper();
            var pendingApproval = new List<PendingApprovalNotificationVM>();
            var userId = GetUserIdFromAccessToken();
            if(employeeId!=null)
                pendingApproval = (await _driveFlowService.PendingFlowForNotification(employeeId)).Where(x => x.WaitingFromDays > _appSettings.PendingFlowNotificationInDays).ToList();
            else
                pendingApproval = (await _driveFlowService.PendingFlowForNotification(null)).Where(x => x.WaitingFromDays > _appSettings.PendingFlowNotificationInDays).ToList();

            if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFlowText, "PendingFlow"))
            {
                foreach (var item in pendingApproval)
                {
                    // The waiting employee's record is loaded here only so its disassembly
                    // approver can be read below.
                    var employee = _employeeRepository.Find(x => x.Id == item.WaitingEmployeeId);
                    
                    MailRequest mailRequest = new MailRequest();
                    mailRequest.ToEmail = item.WaitingEmployeeEmail;
                    MailRequestBody mailRequestBody = new MailRequestBody();
                    mailRequestBody.DocNo = item.DocumentNo;
                    mailRequestBody.UserName = GetUserNameFromAccessToken();

                    mailRequestBody.ReceiverName = item.WaitingEmployee;
                    mailRequestBody.ModuleId = (int)AllModules.Flow;
                    mailRequestBody.EmailTEmplateName = "PendingFlow";
                    mailRequestBody.UserId = userId;
                    mailRequestBody.ServerPath = _appSettings.ServerPath;
                    mailRequestBody.WaitingUser = item.WaitingEmployee;
                    mailRequestBody.LoggedInUser = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault()?.Name;

                    mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                    mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);

                    await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);

                    //Send email to disassembly approver configured in the employee side.
                    if(employee.DisassemblyApprovalUserId!= item.WaitingEmployeeId && employee.DisassemblyApprovalUserId!=null)
                    {
                        // The same mail request is reused, so the approver gets the same subject
                        // and body, which still name the waiting employee as receiver.
                        mailRequest.ToEmail = _employeeRepository.Find(x => x.Id == employee.DisassemblyApprovalUserId).Email;
                        await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                    }
                }
            }

            responsePayload.Status = 200;
            responsePayload.Message = "Get Data Successfully";
            responsePayload.Data = pendingApproval;
            return Ok(responsePayload);
        }

        [HttpPost("DriveFlowServicePendingFlowSubmit")]
        public IActionResult DriveFlowServicePendingFlowSubmit([FromBody] WorkAssignPayload payload)
        {
            try
            {
                // If MasterEmployeeId can't be converted by Convert.ToInt32, or the email helper
                // throws, the catch below returns a 500.
                DriveFlowServicePendingFlowEmail(Convert.ToInt32(payload.MasterEmployeeId));

                // Reports the response's current status code, which has not been set at this
                // point.
                return Ok(new { Response = HttpContext.Response.StatusCode });
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, new { Response = "Exception" });
            }
        }

        [HttpPost("GetWorkAssign")]
        public async Task<IActionResult> GetWorkAssign([FromBody] WorkAssignVM workAssignVM)
        {
            var responsePayload = new ResponseHelper();
            // The search string, offset, page number and date go straight to the service, which
            // does the filtering and paging; results are returned unchanged.
            var results=await _driveFlowService.WorkAssign(workAssignVM.SearchString,(int)workAssignVM.OffsetValue, workAssignVM.PageNumber, workAssignVM.DateTime);
            var apiResult= results.ToList();

            responsePayload.Status = 200;
            responsePayload.Message = "Get Data Successfully";
            responsePayload.Data = results;
            return Ok(responsePayload);
        }
    }
}
