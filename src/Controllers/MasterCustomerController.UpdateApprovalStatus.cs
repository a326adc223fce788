/*
 * Handles a POST that records an approval or rejection of a master customer record and then
 * notifies employees by email. The service applies the change for the user taken from the access
 * token, and the changes are saved. The returned result then decides both the HTTP answer and
 * which email template, if any, is used. The request's approval type (payment or customer) and the
 * result's event (rejection or approval) pick the template. Each listed recipient gets a
 * separately rendered message, and approval mails also carry the customer's stored files plus,
 * once the status is approved, a generated document. Reaching the end returns 200 with the
 * service's message whether or not any email went out.
 */
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {
        /// <summary>
        /// Answers HTTP 400 in three cases and HTTP 200 otherwise; the Status field inside the
        /// ResponseHelper body is set separately and can differ from the HTTP code, as with the 424
        /// used for an invalid model.
        /// </summary>
        [HttpPost("UpdateApprovalStatus")]
        public async Task<IActionResult> UpdateApprovalStatus(ApprovalHistoryVM approvalHistoryVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            if (!ModelState.IsValid)
            {
                // An invalid model returns before the service is called, so nothing is updated or
                // saved; the body carries 424 while the HTTP response itself is 400.
                responseHelper.Status = StatusCodes.Status424FailedDependency;
                responseHelper.Message = "Failed request";
                return BadRequest(responseHelper);
            }
            // This user id goes to the service, into every email body as UserId, and into the
            // lookup that finds the logged-in user's name by UserId.
            var userid = GetUserIdFromAccessToken().Value;
            var result = await _masterCustomerService.UpdateApprovalStatus(approvalHistoryVM, userid);

            // Save runs before the result is inspected, so it is called even when the method then
            // answers 400 for an incomplete event or an empty message.
            await _masterCustomerService.Save();

            // An event that did not complete is reported with the configured
            // NextUserNotAssignedMessage, and the request is echoed back as Data.
            if (!result.IsEventCompleted)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = _appSettings.NextUserNotAssignedMessage;
                responseHelper.Data = approvalHistoryVM;
                return BadRequest(responseHelper);
            }

            // A completed event with an empty Message is treated as a failure; only string.Empty
            // matches here, so a null Message passes on to the success path.
            if (result.IsEventCompleted && result.Message == string.Empty)
            {
                responseHelper.Status = StatusCodes.Status400BadRequest;
                responseHelper.Message = "Approval failed Please try again";
                responseHelper.Data = approvalHistoryVM;
                return BadRequest(responseHelper);
            }

            // The customer's stored attachments are loaded once, before any branching, and the
            // same list objects are reused by every approval recipient loop below.
            List < ViewAttachmentVM > viewAttachmentVMs = new List<ViewAttachmentVM>();
            viewAttachmentVMs = await _masterCustomerService.GetAttachment(approvalHistoryVM.MasterCustomerId);

            #region Send Email 
            // Branches compare strings against enum names, so a CustomerAprovalTypeValue other
            // than exactly "Payment" or "Customer" sends no email but still reaches the 200
            // response.
            if (approvalHistoryVM.CustomerAprovalTypeValue == CustomerAprovalType.Payment.ToString())
            {
                // Rejection mail is sent only when the event string equals the Rejection name and
                // there is at least one recipient; an event matching neither Rejection nor
                // Approval sends nothing.
                if (result.SeedingApprovalEventValue == ApprovalEvent.Rejection.ToString() && (result.ToEmployeeIdList.Count()) > 0)
                {
                    // The template must be active for the customer module; when it is inactive the
                    // whole recipient loop is skipped.
                    if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, "PaymentCustomerReject"))
                    {
                        // Each entry in ToEmployeeIdList gets its own MailRequest, so recipients
                        // receive separate emails rather than one shared message.
                        foreach (var item in result.ToEmployeeIdList)
                        {
                            MailRequest mailRequest = new MailRequest();
                            // Employees are fetched again for each recipient and searched by Id
                            // for the recipient and creator, and by UserId for the logged-in user;
                            // a missing match yields a null email or name rather than an
                            // exception.
                            var employees = _employeeRepository.GetAll();
                            mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Email;

                            // The template service renders both subject and body from this object,
                            // so its fields are what the template can draw on; the request's
                            // Remarks travel in its Subject field.
                            MailRequestBody mailRequestBody = new MailRequestBody()
                            {
                                DocNo = result.DocumentNumber,
                                UserName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                                ReceiverName = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Name,
                                ModuleId = (int)Module.MasterCustomer,
                                EmailTEmplateName = "PaymentCustomerReject",
                                UserId = userid,
                                Subject = approvalHistoryVM.Remarks,
                                ServerPath = _appSettings.ServerPath,
                                CustomerName = approvalHistoryVM.CustomerName,
                                LoggedInUser = employees.FirstOrDefault(x => x.UserId == userid)?.Name,
                            };

                            #region Send Mail For Rejection
                            // Subject and body are rendered for each recipient before sending,
                            // from the mailRequestBody values as they stand at this point.
                            mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                            mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                            await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings),mailRequestBody);
                            #endregion
                            //Send email to both Created user and waiting to approval user.
                            if (_appSettings.IsSendEmailToCreator && (result.DocumentCreatorId != result.WaitingEmployeeId))
                            {
                                // The creator copy reuses the same MailRequest, so it keeps the
                                // subject and body already rendered for the recipient; changing
                                // ReceiverName afterwards only affects the body object passed to
                                // SendEmailAsync, not the rendered text. Because this sits inside
                                // the recipient loop, with three recipients the creator gets three
                                // copies.
                                mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                                mailRequestBody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }
                        }
                    }
                }
                else if (result.SeedingApprovalEventValue == ApprovalEvent.Approval.ToString() && (result.ToEmployeeIdList.Count()) > 0)
                {
                    // Approval mail uses the PaymentCustomerApprove template and, unlike rejection
                    // mail, carries attachments.
                    if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, "PaymentCustomerApprove"))
                    {
                        foreach (var item in result.ToEmployeeIdList)
                        {
                            MailRequest mailRequest = new MailRequest();
                            var employees = _employeeRepository.GetAll();
                            mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Email;
                            // The null check guarantees a list exists before files are added
                            // below, whatever MailRequest's constructor leaves in Attachments.
                            if (mailRequest.Attachments == null)
                            {
                                mailRequest.Attachments = new List<IFormFile>();
                            }
                            #region Attachments
                            if (viewAttachmentVMs.Count() > 0)
                            {
                                foreach (var attachment in viewAttachmentVMs)
                                {
                                    // Each stored path has every occurrence of VirtualPath removed
                                    // and is then joined to the FilePath root. For example, with
                                    // VirtualPath "/Uploads/" and FilePath "/srv/data",
                                    // "/Uploads/cust/a.pdf" becomes "cust/a.pdf" and then
                                    // "/srv/data/cust/a.pdf". The result is written back onto the
                                    // shared list item, so the next recipient's pass starts from
                                    // the already rewritten path.
                                    attachment.FilePath = attachment.FilePath.Replace(_appSettings.VirtualPath, "");
                                    attachment.FilePath = Path.Combine(_appSettings.FilePath, attachment.FilePath);
                                    // Files are read through the quotation header service; a null
                                    // byte array, or a null IFormFile from the conversion, simply
                                    // leaves that file out of this recipient's mail.
                                    byte[]? fileByteArray = await _quotationHeaderService.GetFileByPath(attachment.FilePath);
                                    if (fileByteArray != null)
                                    {
                                        IFormFile file = GetFileFromByteArray(fileByteArray, attachment.FileName);
                                        if(file != null)
                                        {
                                            mailRequest.Attachments.Add(file);
                                        }
                                        
                                    }
                                }
                            }
                            #endregion
                            // The body object is built only after the attachments are gathered,
                            // and it names PaymentCustomerApprove so the rendered text matches the
                            // template checked above.
                            MailRequestBody mailRequestBody = new MailRequestBody()
                            {
                                DocNo = result.DocumentNumber,
                                UserName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                                ReceiverName = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Name,
                                ModuleId = (int)Module.MasterCustomer,
                                EmailTEmplateName = "PaymentCustomerApprove",
                                UserId = userid,
                                Subject = approvalHistoryVM.Remarks,
                                ServerPath = _appSettings.ServerPath,
                                CustomerName = approvalHistoryVM.CustomerName,
                                LoggedInUser = employees.FirstOrDefault(x => x.UserId == userid)?.Name,
                            };

                            #region Send Mail For Approval
                            // Subject and body are rendered before the generated document is
                            // added, so the text is the same whether or not that document
                            // succeeds.
                            mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                            mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                            // The generated document is attached only when the status string
                            // equals the Approved name; any exception while generating it is
                            // discarded, so the email still goes out with just the stored
                            // attachments.
                            try
                            {
                                if (result.SeedingApprovalStatusValue == ApprovalStatus.Approved.ToString())
                                {
                                    // The payment branch requests the generated document of the
                                    // CustomerCreditApproval type, while the customer branch below
                                    // requests CustomerMaster.
                                    IFormFile? file = await generateMasterCustomerAttachment(approvalHistoryVM.MasterCustomerId,CustomerAprovalType.CustomerCreditApproval.ToString());
                                    if (file != null)
                                    {
                                        mailRequest.Attachments.Add(file);
                                    }
                                }
                            }
                            catch (Exception)
                            {}
                            // Exceptions from SendEmailAsync are not caught here, so a failed send
                            // ends the request after the approval has already been saved.
                            await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            #endregion
                            //Send email to both Created user and waiting to approval user.
                            if (_appSettings.IsSendEmailToCreator && (result.DocumentCreatorId != result.WaitingEmployeeId))
                            {
                                // As in the rejection branch, the creator copy reuses this
                                // MailRequest, including every attachment already added for the
                                // recipient.
                                mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                                mailRequestBody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }
                        }
                    }
                }
            }
            else if (approvalHistoryVM.CustomerAprovalTypeValue == CustomerAprovalType.Customer.ToString())
            {
                // The customer branch mirrors the payment branch step for step, differing only in
                // template names and in the type of generated document.
                if (result.SeedingApprovalEventValue == ApprovalEvent.Rejection.ToString() && (result.ToEmployeeIdList.Count()) > 0)
                {
                    // Customer rejections use the CustomerReject template, with no attachments.
                    if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, "CustomerReject"))
                    {
                        foreach (var item in result.ToEmployeeIdList)
                        {
                            MailRequest mailRequest = new MailRequest();
                            var employees = _employeeRepository.GetAll();
                            mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Email;

                            MailRequestBody mailRequestBody = new MailRequestBody()
                            {
                                DocNo = result.DocumentNumber,
                                UserName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                                ReceiverName = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Name,
                                ModuleId = (int)Module.MasterCustomer,
                                EmailTEmplateName = "CustomerReject",
                                UserId = userid,
                                Subject = approvalHistoryVM.Remarks,
                                ServerPath = _appSettings.ServerPath,
                                CustomerName = approvalHistoryVM.CustomerName,
                                LoggedInUser = employees.FirstOrDefault(x => x.UserId == userid)?.Name,
                            };

                            #region Send Mail For Rejection
                            mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                            mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                            await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            #endregion
                            //Send email to both Created user and waiting to approval user.
                            if (_appSettings.IsSendEmailToCreator && (result.DocumentCreatorId != result.WaitingEmployeeId))
                            {
                                mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                                mailRequestBody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }
                        }
                    }
                }
                else if (result.SeedingApprovalEventValue == ApprovalEvent.Approval.ToString() && (result.ToEmployeeIdList.Count()) > 0)
                {
                    // Customer approvals use the CustomerApprove template and the same attachment
                    // handling as payment approvals.
                    if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, "CustomerApprove"))
                    {
                        foreach (var item in result.ToEmployeeIdList)
                        {
                            MailRequest mailRequest = new MailRequest();
                            var employees = _employeeRepository.GetAll();
                            mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Email;
                            if (mailRequest.Attachments == null)
                            {
                                mailRequest.Attachments = new List<IFormFile>();
                            }
                            #region Attachments
                            if (viewAttachmentVMs.Count() > 0)
                            {
                                foreach (var attachment in viewAttachmentVMs)
                                {
                                    // This is the same in-place path rewrite as in the payment
                                    // branch, applied to the same shared attachment objects on
                                    // every recipient pass.
                                    attachment.FilePath = attachment.FilePath.Replace(_appSettings.VirtualPath, "");
                                    attachment.FilePath = Path.Combine(_appSettings.FilePath, attachment.FilePath);
                                    byte[]? fileByteArray = await _quotationHeaderService.GetFileByPath(attachment.FilePath);
                                    if (fileByteArray != null)
                                    {
                                        IFormFile file = GetFileFromByteArray(fileByteArray, attachment.FileName);
                                        if(file != null)
                                        {
                                            mailRequest.Attachments.Add(file);
                                        }
                                        
                                    }
                                }
                            }
                            #endregion
                            MailRequestBody mailRequestBody = new MailRequestBody()
                            {
                                DocNo = result.DocumentNumber,
                                UserName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name,
                                ReceiverName = employees.FirstOrDefault(x => x.Id == item.ToEmployeeId)?.Name,
                                ModuleId = (int)Module.MasterCustomer,
                                EmailTEmplateName = "CustomerApprove",
                                UserId = userid,
                                Subject = approvalHistoryVM.Remarks,
                                ServerPath = _appSettings.ServerPath,
                                CustomerName = approvalHistoryVM.CustomerName,
                                LoggedInUser = employees.FirstOrDefault(x => x.UserId == userid)?.Name,
                            };

                            #region Send Mail For Approval
                            mailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailRequestBody);
                            mailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                            try
                            {
                                if (result.SeedingApprovalStatusValue == ApprovalStatus.Approved.ToString())
                                {
                                    // CustomerMaster selects the generated document for a customer
                                    // approval.
                                    IFormFile? file = await generateMasterCustomerAttachment(approvalHistoryVM.MasterCustomerId, CustomerAprovalType.CustomerMaster.ToString());
                                    if (file != null)
                                    {
                                        mailRequest.Attachments.Add(file);
                                    }
                                }
                            }
                            catch (Exception)
                            { }
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            #endregion
                            //Send email to both Created user and waiting to approval user.
                            if (_appSettings.IsSendEmailToCreator && (result.DocumentCreatorId != result.WaitingEmployeeId))
                            {
                                mailRequest.ToEmail = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                                mailRequestBody.ReceiverName = employees.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                                await _mailService.SendEmailAsync(mailRequest, GetEmailSetting(_appSettings), mailRequestBody);
                            }
                        }
                    }
                }
            }
            // Reaching here answers 200 with the service's message, even when no email was sent
            // because of the approval type, the event, an empty recipient list or an inactive
            // template.
            responseHelper.Status = StatusCodes.Status200OK;
            responseHelper.Message = result.Message;
            responseHelper.Data = approvalHistoryVM;
            return Ok(responseHelper);
            #endregion
        }
    }
}
