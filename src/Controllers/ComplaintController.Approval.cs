using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    public partial class ComplaintController : BaseController<IComplaintService>
    {
        /// <summary>
        /// Route segment names match parameters case-insensitively, so {seedingApprovalEventValue}
        /// binds to SeedingApprovalEventValue. A URL with no remarks segment is served by the
        /// second route, which binds id from the last segment.
        /// </summary>
        [HttpPost(ApiUrlRoute.Complaint.Approval + "/{seedingApprovalEventValue}/{remarks}/{id}")]
        [HttpPost(ApiUrlRoute.Complaint.Approval + "/{seedingApprovalEventValue}/{id}")]
        public async Task<IActionResult> Approval([FromRoute][Required] int id, [FromRoute][Required] string SeedingApprovalEventValue, [FromRoute] string? remarks)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            MailRequest mail = new MailRequest();
            int userId = GetUserIdFromAccessToken().Value;
            // The service applies the event to complaint id on behalf of the current user; its
            // result supplies the email flag, waiting employee, document number, type and status
            // used below.
            var result = await _complaintService.ChangeApprovalStatus(id, userId, SeedingApprovalEventValue, remarks);

            // Mail is sent only for a CREATE event (compared trimmed and case-insensitive, so "
            // Create " matches) when the result sets IsEmail; the template-active lookup runs only
            // if both earlier checks pass, because && short-circuits.
            if (SeedingApprovalEventValue.Trim().ToLower() == ApprovalEvent.CREATE.ToString().Trim().ToLower() && result.IsEmail == true && await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleComplaintText, EmailTemplates.ComplaintCreate))
            {
                var mailBody = new MailRequestBody();
                // If no employee has the waiting id, FirstOrDefault yields null and the recipient
                // address stays null; ReceiverName below repeats the same lookup.
                mail.ToEmail = _employeeRepository.Query().Where(x => x.Id == result.WaitingEmployeeId)?.FirstOrDefault()?.Email;
                mailBody.DocNo = result.DocumentNumber;
                mailBody.UserName = GetUserNameFromAccessToken();
                mailBody.ReceiverName = _employeeRepository.Query().Where(x => x.Id == result.WaitingEmployeeId)?.FirstOrDefault()?.Name;
                mailBody.ModuleId = (int)Module.COMPLAINT;
                mailBody.EmailTEmplateName = EmailTemplates.ComplaintCreate;
                mailBody.UserId = userId;
                mailBody.ServerPath = _appSettings.ServerPath;
                // The sender's name is matched on the employee's UserId rather than Id, linking
                // the token's user to an employee record.
                mailBody.LoggedInUser = _employeeRepository.Query().Where(x => x.UserId == userId)?.FirstOrDefault()?.Name;
                mailBody.Type = result.ComplaintType;
                mailBody.Status = result.ComplaintStatus;
                // Subject and body are both built from mailBody, so every field it needs must be
                // set before these two calls.
                mail.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailBody);
                mail.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailBody);
                // The complaint's PDF (ComplaintPdf, which nothing else calls) goes with the mail.
                mail.Attachments = new List<IFormFile> { await ComplaintPdf(id) };
                await _mailService.SendEmailAsync(mail, GetEmailSetting(_appSettings), mailBody);
            }

            // The response is 200 whatever the service returned, since result is not inspected
            // after the mail step.
            responseHelper.Status = StatusCodes.Status200OK;
            // Only CLOSE gets its own message; every other event, CREATE included, is reported as
            // verified.
            if (SeedingApprovalEventValue.ToLower().Trim() == ApprovalEvent.CLOSE.ToString().Trim().ToLower())
            {
                responseHelper.Message = "Complaint is closed successfully";
            }
            else
            {
                responseHelper.Message = "Complaint is verified successfully";
            }
            // Data echoes the route id back to the caller.
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
    }
}
