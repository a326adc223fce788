/*
 * Exposes an HTTP PUT action that changes a customer's approval state through the customer
 * service. When the service reports the Approved event, it emails the waiting payment employee and
 * the waiting approver, each only if their template is active, and can also email the document
 * creator. One MailRequest and one MailRequestBody are reused for every send, so values set for
 * one mail stay until they are overwritten. The response depends only on whether the service
 * completed the event: 200 with the service message, or 400 with a configured message, with the id
 * as data in both.
 */
using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Entities;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Rotativa.AspNetCore;


namespace PeldaTec.WebApi.Controllers
{

    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {

        [HttpPut("ChangeApprovalStatus")]
        [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(APIResponse<ResponseHelper>))]
        public async Task<IActionResult> ChangeApprovalStatus(int id, string SeedingApprovalEventValue)
        {
            var response = new ResponseHelper();
            // The caller's id goes to the service as the acting user and names the logged-in user
            // in the mails.
            var userId = GetUserIdFromAccessToken();

            // The returned result drives both the mail branches and the HTTP response below.
            var result = await _masterCustomerService.ChangeApprovalStatus(id, userId, SeedingApprovalEventValue);

            // Only an exact match with the Approved enum name sends mail; any other event value
            // goes straight to building the response.
            if (result.SeedingApprovalEventValue == ApprovalEvent.Approved.ToString())
            {
                //for approver mail, to send eventName of approved documents

                MailRequest MailRequest = new MailRequest();
                MailRequestBody MailRequestBody = new MailRequestBody();
                // The employee list is fetched once and reused for every name and email lookup
                // below.
                var employeeById = _employeeRepository.GetAll();
                MailRequestBody.ModuleId = 5;
                MailRequestBody.UserId = userId;
                MailRequestBody.ServerPath = _appSettings.ServerPath;
                MailRequestBody.CustomerName = result.CustomerName;
                // Comes out null when no employee has this user id.
                MailRequestBody.LoggedInUser = employeeById.Where(x => x.UserId == userId).FirstOrDefault()?.Name;

                // Runs only for a positive payment-waiting employee id whose template is active.
                if (result.PaymentTypeWaitingEmployeeId > 0 && result.PaymentTypeWaitingEmployeeId != null && await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, "PaymentCustomerCreate"))
                {
                    MailRequestBody.ReceiverName = employeeById.FirstOrDefault(x => x.Id == result.PaymentTypeWaitingEmployeeId)?.Name;
                    
                    MailRequestBody.EmailTEmplateName = "PaymentCustomerCreate";//Set Email Template Name

                    MailRequest.ToEmail = employeeById.FirstOrDefault(x => x.Id == result.PaymentTypeWaitingEmployeeId)?.Email;//Set Payment Waiting Employee Email If applicable
                    // Subject and body are rendered from MailRequestBody, so the template name and
                    // receiver must be set first.
                    MailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(MailRequestBody);
                    MailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(MailRequestBody);
                    await _mailService.SendEmailAsync(MailRequest, GetEmailSetting(_appSettings),MailRequestBody); //To Send Mail


                    // The creator gets the same subject and body already rendered for the waiting
                    // employee, with only the address and receiver name changed. It is skipped
                    // when the creator is that employee, so no one is mailed twice.
                    if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.PaymentTypeWaitingEmployeeId)
                    {
                        //to send email of next user response by approver to customer creator
                        MailRequest.ToEmail = employeeById.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                        MailRequestBody.ReceiverName = employeeById.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                        await _mailService.SendEmailAsync(MailRequest, GetEmailSetting(_appSettings), MailRequestBody); //To Send Mail

                    }


                }
                // This block does not depend on the payment block, so both can send, and it
                // overwrites the template name and receiver left over from it.
                if (result.WaitingEmployeeId > 0 && result.WaitingEmployeeId != null && await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, "CustomerCreate"))
                {
                    MailRequestBody.ReceiverName = employeeById.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Name;
                   
                    MailRequestBody.EmailTEmplateName = "CustomerCreate";//Set Email Template Name

                    MailRequest.ToEmail = employeeById.FirstOrDefault(x => x.Id == result.WaitingEmployeeId)?.Email;//Set Waiting Employee Email If applicable
                    MailRequest.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(MailRequestBody);
                    MailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(MailRequestBody);
                    await _mailService.SendEmailAsync(MailRequest, GetEmailSetting(_appSettings), MailRequestBody); //To Send Mail


                    // Same creator copy as above, skipped when the creator is the waiting
                    // employee.
                    if (_appSettings.IsSendEmailToCreator && result.DocumentCreatorId != result.WaitingEmployeeId)
                    {
                        //to send email of next user response by approver to customer creator
                        MailRequest.ToEmail = employeeById.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Email;
                        MailRequestBody.ReceiverName = employeeById.FirstOrDefault(x => x.Id == result.DocumentCreatorId)?.Name;
                        await _mailService.SendEmailAsync(MailRequest, GetEmailSetting(_appSettings), MailRequestBody); //To Send Mail

                    }
                }
            }

            // The mail outcome does not affect the status code; only the service's completion flag
            // does.
            if (result.IsEventCompleted)
            {
                response.Status = 200;
                response.Message = result.Message;
                response.Data = id;
                return Ok(response);
            }
            response.Status = 400;
            response.Message = _appSettings.NextUserNotAssignedMessage;
            response.Data = id;
            return BadRequest(response);
        }

    }
}
