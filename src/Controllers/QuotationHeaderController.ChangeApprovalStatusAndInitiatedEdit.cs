/*
 * Runs two quotation workflow actions through the quotation header service and then sends
 * notification emails. ChangeApprovalStatus applies an approval event, and
 * EditApprovalInitiatedQuotation saves edits to a quotation whose approval has already started.
 * Each action reads the user id from the access token, calls the service, and gets back a result
 * with the event value, document number, creator id and waiting employee id. When the matching
 * email template is active, the recipients are looked up in the employee list and the waiting
 * employee is mailed. The creator gets a second mail when the setting allows it and is a different
 * employee.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Rotativa.AspNetCore;
using Rotativa.AspNetCore.Options;
using System;
using System.Linq;
using System.Threading.Tasks;
using static PeldaTec.Entities.Common.CommonVM;
using ResponseFormat = PeldaTec.Entities.Common.CommonVM.ResponseFormat;

namespace PeldaTec.WebApi.Controllers
{
    public partial class QuotationHeaderController : BaseController<IQuotationHeaderService>
    {
        [HttpPost("ChangeApprovalStatus")]
        public async Task<IActionResult> ChangeApprovalStatus(int id, string SeedingApprovalEventValue, string remarks)
        {
            ResponseHelper response = new ResponseHelper();
            // The acting user comes from the access token, not the request, and is passed both to
            // the service and into the mail body as UserId and LoggedInUser.
            int userid = GetUserIdFromAccessToken().Value;
            var result = await _quotationHeaderService.ChangeApprovalStatus(id, userid, SeedingApprovalEventValue, remarks); ;
            // An event the service could not complete returns 400 with the configured next-user
            // message and the quotation id. No mail is sent on this path.
            if (!result.IsEventCompleted)
            {
                response.Status = 400;
                response.Message = _appSettings.NextUserNotAssignedMessage;
                response.Data = id;
                return BadRequest(response);
            }

            // The event value is compared as a string with the enum names. Only Reject and Approve
            // lead to mail; any other completed value goes straight to the 200 response.
            if (result.SeedingApprovalEventValue == Entities.Common.ApprovalEvent.Reject.ToString())
            {
                // When the QuotationClose template is inactive, no mail is sent, but the status
                // change still returns success.
                bool isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationClose");
                if (isTemplateActive)
                {
                    var mailRequestDto = new MailRequest();
                    // The employee list is loaded once and searched in memory for the waiting
                    // employee, the creator and the logged-in user. An id with no match gives a
                    // null address or name through the ?. operator.
                    var employeeList = _employeeRepository.GetAll();
                    mailRequestDto.ToEmail = employeeList.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Email;
                    // The reject mail uses this fixed subject, while the approve and modify paths
                    // ask the template service for theirs.
                    mailRequestDto.Subject = "Quotation Closed";
                    var MailRequestBodyVM = new MailRequestBody
                    {
                        DocNo = result.DocumentNumber,
                        UserName = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                        ReceiverName = employeeList.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Name,
                        ModuleId = (int)MailModule.Quotation,
                        EmailTEmplateName = "QuotationClose",
                        Status = null,
                        UserId = userid,
                        ServerPath = _appSettings.ServerPath,
                        LoggedInUser = employeeList.Where(x => x.UserId == userid)?.FirstOrDefault()?.Name,
                    };
                    // The body is rendered from the VM fields set above, so all of them must be
                    // filled before this call.
                    mailRequestDto.Body = await _configureEmailTemplateService.GetBodyByModuleId(MailRequestBodyVM);
                    await _mailService.SendEmailAsync(mailRequestDto, GetEmailSetting(_appSettings), MailRequestBodyVM);
                    // The creator copy goes out only when the setting is on and the creator
                    // differs from the waiting employee. For example, creator 5 and waiter 8 give
                    // two mails, while creator 5 and waiter 5 give one.
                    if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                    {

                        // The same MailRequest and VM are reused: only the address and
                        // ReceiverName change. The subject and body keep the text already rendered
                        // for the waiting employee.
                        mailRequestDto.ToEmail = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                        MailRequestBodyVM.ReceiverName = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                        await _mailService.SendEmailAsync(mailRequestDto, GetEmailSetting(_appSettings), MailRequestBodyVM);
                    }
                }
            }
            else if (result.SeedingApprovalEventValue == Entities.Common.ApprovalEvent.Approve.ToString())
            {
                bool isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationApprove");
                if (isTemplateActive)
                {
                    var mailRequestDto = new MailRequest();
                    var employeeList = _employeeRepository.GetAll();


                    mailRequestDto.ToEmail = employeeList.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Email;
                    var MailRequestBodyVM = new MailRequestBody
                    {
                        DocNo = result.DocumentNumber,
                        UserName = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                        ReceiverName = employeeList.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Name,
                        ModuleId = (int)MailModule.Quotation,
                        EmailTEmplateName = "QuotationApprove",
                        UserId = userid,
                        Subject = remarks,
                        ServerPath = _appSettings.ServerPath,
                        CustomerName = result.CustomerName,
                        LoggedInUser = employeeList.Where(x => x.UserId == userid)?.FirstOrDefault()?.Name,
                    };
                    // Here the VM's Subject field carries the approver's remarks. The real mail
                    // subject is produced from the template together with those fields.
                    mailRequestDto.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(MailRequestBodyVM);
                    mailRequestDto.Body = await _configureEmailTemplateService.GetBodyByModuleId(MailRequestBodyVM);
                    await _mailService.SendEmailAsync(mailRequestDto, GetEmailSetting(_appSettings), MailRequestBodyVM);
                    // This follows the same creator-copy rule and reuse of the rendered mail as
                    // the reject branch.
                    if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                    {
                        mailRequestDto.ToEmail = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                        MailRequestBodyVM.ReceiverName = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                        await _mailService.SendEmailAsync(mailRequestDto, GetEmailSetting(_appSettings), MailRequestBodyVM);
                    }
                }
            }

            // A 200 here means the event completed, whether or not any mail was sent.
            response.Status = 200;
            response.Message = result.Message;
            response.Data = id;
            return Ok(response);
        }

        /// <summary>
        /// Saves an edit to a quotation already in approval and mails the QuotationModified
        /// template only when the result reports an Approve event.
        /// </summary>
        [HttpPost("EditApprovalInitiatedQuotation")]
        public async Task<IActionResult> EditApprovalInitiatedQuotation(EditQuotationHeaderVM editQuotationHeaderVM)
        {
            ResponseHelper response = new ResponseHelper();
            // Any UserId sent by the client is overwritten with the token's user before the
            // service sees the model.
            editQuotationHeaderVM.UserId = GetUserIdFromAccessToken().Value;
            // The service call sits outside the try, so its exceptions are not turned into the
            // generic error response below. The catch only covers mailing and building the
            // response.
            var result = await _quotationHeaderService.ApprovalInitiateEditQuotationById(editQuotationHeaderVM); ;
            try
            {
                // Results with any value other than Approve return success without sending mail.
                if (result.SeedingApprovalEventValue == Entities.Common.ApprovalEvent.Approve.ToString())
                {
                    bool isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationModified");
                    if (isTemplateActive)
                    {
                        var mailRequestDto = new MailRequest();
                        var employeeList = _employeeRepository.GetAll();

                        // Recipient and VM are built the same way as in ChangeApprovalStatus, with
                        // the edit's Remarks in the Subject field and the model's UserId standing
                        // for the acting user.
                        mailRequestDto.ToEmail = employeeList.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Email;
                        var MailRequestBodyVM = new MailRequestBody
                        {
                            DocNo = result.DocumentNumber,
                            UserName = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                            ReceiverName = employeeList.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Name,
                            ModuleId = (int)MailModule.Quotation,
                            EmailTEmplateName = "QuotationModified",
                            UserId = editQuotationHeaderVM.UserId,
                            Subject = editQuotationHeaderVM.Remarks,
                            ServerPath = _appSettings.ServerPath,
                            CustomerName = result.CustomerName,
                            LoggedInUser = employeeList.Where(x => x.UserId == editQuotationHeaderVM.UserId)?.FirstOrDefault()?.Name,
                        };
                        mailRequestDto.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(MailRequestBodyVM);
                        mailRequestDto.Body = await _configureEmailTemplateService.GetBodyByModuleId(MailRequestBodyVM);
                        await _mailService.SendEmailAsync(mailRequestDto, GetEmailSetting(_appSettings), MailRequestBodyVM);
                        // The creator copy reuses the rendered subject and body, swapping only the
                        // address and ReceiverName.
                        if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                        {
                            mailRequestDto.ToEmail = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                            MailRequestBodyVM.ReceiverName = employeeList.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                            await _mailService.SendEmailAsync(mailRequestDto, GetEmailSetting(_appSettings), MailRequestBodyVM);
                        }
                    }
                }

                // Success is reported through the ResponseFormat enum rather than a literal status
                // number, with the edited quotation's id as data.
                response.Status = (int)ResponseFormat.Success;
                response.Message = result.Message;
                response.Data = editQuotationHeaderVM.Id;
                return Ok(response);
            }
            catch (Exception ex)
            {
                // A failure in the template lookup, rendering or sending returns the common error
                // message, even though the service call has already returned.
                return UnhandledError(CommonMessage.ErrorMsg);
            }
        }
    }
}
