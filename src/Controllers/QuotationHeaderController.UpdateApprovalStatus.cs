/*
 * Records an approval decision on a quotation, commits it, and, when the quotation header service
 * reports the approval event completed, emails the people involved according to which event
 * resulted. The caller's user id comes from the access token and is passed with the posted view
 * model to the service, and Save runs before any mail is built. For the quoted, rejected and
 * approved events, mail goes out only when the matching template is active. Each mail's fields
 * come from the employee list, its body comes from the template service, and an extra copy can go
 * to the document creator. An incomplete event returns 400 with a configured message, and an
 * invalid model returns 400 with 424 in the body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Rotativa.AspNetCore;
using static log4net.LogManager;
using static PeldaTec.Entities.Common.CommonVM;

namespace PeldaTec.WebApi.Controllers
{
    public partial class QuotationHeaderController : BaseController<IQuotationHeaderService>
    {
        /// <summary>
        /// The body is always a ResponseHelper whose Status mirrors the HTTP code, except for an
        /// invalid model, where the body says 424 but the HTTP result is 400.
        /// </summary>
        [HttpPost]
        [Route("UpdateApprovalStatus")]
        public async Task<IActionResult> UpdateApprovalStatus(QuotationApprovalHistoryVM quotationApprovalHistoryVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (ModelState.IsValid)
            {
                // The null-forgiving operator only silences the compiler; if the token yields no
                // user id, reading Value throws before the service is called.
                var userid = GetUserIdFromAccessToken()!.Value;
                var result = await _quotationHeaderService.UpdateApprovalStatus(quotationApprovalHistoryVM, userid);
                // Save runs whether or not the event completed, so the change is committed even on
                // the 400 path, and later mail failures do not undo it.
                await _quotationHeaderService.Save();
                if (result.IsEventCompleted)
                {
                   
                // The event is compared by enum name as a string; a value matching none of the
                // three branches sends no mail but still returns 200.
                if(result.SeedingApprovalEventValue == ApprovalEvent.Quoted.ToString()) // Send Mail for Quotation Close
                {
                    // With the QuotationClose template inactive for this module, the close
                    // produces no mail at all.
                    if(await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationClose"))
                    {
                        var mailrequest = new MailRequest();
                        // The employee list is loaded once per branch and searched in memory; a
                        // missing id leaves the address or name null through the ?. lookups.
                        var employees = _employeeRepository.GetAll();
                        mailrequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentOwnerId)?.Email;
                        // Unlike the reject and approve branches, this subject is fixed text and
                        // is not fetched from the template service.
                        mailrequest.Subject = "Quotation Closed";
                       var mailrequestbody  = new MailRequestBody();
                        mailrequestbody.DocNo = result.DocumentNumber;
                        mailrequestbody.UserName = employees.FirstOrDefault( x => x.Id == result.DocumentOwnerId)?.Name;
                        mailrequestbody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentOwnerId)?.Name;
                        mailrequestbody.ModuleId = (int)MailModule.Quotation;
                        mailrequestbody.EmailTEmplateName = "QuotationClose";
                        mailrequestbody.UserId = userid;
                        // The approver's remarks travel in the body's Subject field, separate from
                        // the subject of the mail itself.
                        mailrequestbody.Subject = quotationApprovalHistoryVM.Remarks;
                        mailrequestbody.ServerPath = _appSettings.ServerPath;
                        // LoggedInUser is matched on UserId (the account from the token), while
                        // the other lookups match on the employee Id.
                        mailrequestbody.LoggedInUser = employees.Where(x => x.UserId == userid).FirstOrDefault()?.Name;
                        mailrequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailrequestbody);
                        await _mailService.SendEmailAsync(mailrequest, GetEmailSetting(_appSettings), mailrequestbody);
                        // The creator copy reuses both objects and changes only the address and
                        // ReceiverName; mailrequest.Body is not rebuilt. The copy is skipped when
                        // the creator is the waiting employee.
                        if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                        {
                            mailrequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                            mailrequestbody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                            await _mailService.SendEmailAsync(mailrequest, GetEmailSetting(_appSettings), mailrequestbody);
                        }
                    }

                }
                else if( result.SeedingApprovalEventValue == ApprovalEvent.Rejected.ToString())  // Send Mail for Quotation Rejected
                {

                        // ?.Count() > 0 is false for a null list as well as an empty one, and
                        // short-circuiting then skips the template query.
                        if (result.ToEmployeeIdList?.Count() > 0 && await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationReject"))
                        {
                            // One mail is built per listed recipient, and the employee list is
                            // reloaded on every pass.
                            foreach (var item in result.ToEmployeeIdList)
                            {
                                var mailrequest = new MailRequest();
                                var employees = _employeeRepository.GetAll();
                                mailrequest.ToEmail = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Email;
                                var mailrequestbody = new MailRequestBody();
                                mailrequestbody.DocNo = result.DocumentNumber;
                                mailrequestbody.UserName = employees.FirstOrDefault(x => x.Id == result.DocumentOwnerId)?.Name;
                                mailrequestbody.ReceiverName = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Name;
                                mailrequestbody.ModuleId = (int)MailModule.Quotation;
                                mailrequestbody.EmailTEmplateName = "QuotationReject";
                                mailrequestbody.UserId = userid;
                                mailrequestbody.Subject = quotationApprovalHistoryVM.Remarks;
                                mailrequestbody.ServerPath = _appSettings.ServerPath;
                                mailrequestbody.CustomerName = quotationApprovalHistoryVM.CustomerName;
                                mailrequestbody.LoggedInUser = employees.Where(x => x.UserId == userid)?.FirstOrDefault()?.Name;
                                mailrequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailrequestbody);
                                mailrequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailrequestbody);
                                await _mailService.SendEmailAsync(mailrequest, GetEmailSetting(_appSettings), mailrequestbody);
                                // This check sits inside the loop, so the creator gets one copy
                                // per recipient: with three recipients and the condition true, the
                                // creator receives three mails.
                                if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                                {
                                    mailrequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                                    mailrequestbody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                                    await _mailService.SendEmailAsync(mailrequest, GetEmailSetting(_appSettings), mailrequestbody);
                                }
                            }

                        }
                    }
                else if (result.SeedingApprovalEventValue == ApprovalEvent.Approved.ToString())  // Send Mail for Quotation Approve
                    {


                        if ( await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationApprove"))
                        {
                            var mailrequest = new MailRequest();
                             // Ensures the attachment list exists before the PDF may be added to
                             // it below.
                             if(mailrequest.Attachments == null)
                            {
                            mailrequest.Attachments = new List<IFormFile>();
                            }
                            var employees = _employeeRepository.GetAll();
                            mailrequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentOwnerId)?.Email;
                            var mailrequestbody = new MailRequestBody();
                            mailrequestbody.DocNo = result.DocumentNumber;
                            mailrequestbody.UserName = employees.FirstOrDefault(x => x.Id == result.DocumentOwnerId)?.Name;
                            mailrequestbody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentOwnerId)?.Name;
                            mailrequestbody.ModuleId = (int)MailModule.Quotation;
                            mailrequestbody.EmailTEmplateName = "QuotationApprove";
                            mailrequestbody.UserId = userid;
                            mailrequestbody.Subject = quotationApprovalHistoryVM.Remarks;
                            mailrequestbody.ServerPath = _appSettings.ServerPath;
                            mailrequestbody.CustomerName = quotationApprovalHistoryVM.CustomerName;
                            mailrequestbody.LoggedInUser = employees.Where(x => x.UserId == userid).FirstOrDefault()?.Name;
                            mailrequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailrequestbody);
                            mailrequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailrequestbody);
                        try
                        {
                            // The quotation PDF is attached only when the resulting status equals
                            // Finalized; other approvals send the mail without it.
                            if (result.SeedingApprovalStatusValue == ApprovalStatus.Finalized.ToString())
                            {
                                // Any exception from building the PDF is swallowed by the empty
                                // catch, so the approval mail still goes out, just without the
                                // attachment.
                                var attachment = await QuotationPdf(quotationApprovalHistoryVM.QuotationHeaderId,quotationApprovalHistoryVM.SeedingQuotationTypeValue);
            
                                if(attachment != null)
                                mailrequest.Attachments.Add(attachment);
                            }
                        }
                        catch (Exception)
                        {
                            
                        }
                            await _mailService.SendEmailAsync(mailrequest, GetEmailSetting(_appSettings), mailrequestbody);
                            // The creator copy carries the same attachment list as the owner's
                            // mail, since the request object is reused.
                            if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                            {
                                mailrequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                                mailrequestbody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                                await _mailService.SendEmailAsync(mailrequest, GetEmailSetting(_appSettings), mailrequestbody);
                            }
                        }
                    }

              
            }
                else
                {
                    // The posted view model is echoed back as Data so the caller can see which
                    // request was refused.
                    responseHelper.Status = StatusCodes.Status400BadRequest;
                    responseHelper.Message = _appSettings.NextUserNotAssignedMessage;
                    responseHelper.Data = quotationApprovalHistoryVM;
                    return BadRequest(responseHelper);
                }
                 // Completed events return the service result as Data whether or not any mail was
                 // sent.
                 responseHelper.Status = StatusCodes.Status200OK;
                 responseHelper.Message = result.Message;
                 responseHelper.Data = result;
                return Ok(responseHelper);
            }
            // Reached only when model validation fails; the service is never called and nothing is
            // saved.
            responseHelper.Status = StatusCodes.Status424FailedDependency;
            responseHelper.Message = "Failed request";
            return BadRequest(responseHelper);
        }
    }
}
