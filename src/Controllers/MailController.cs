using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MailController : BaseController<global::PeldaTec.Contracts.IMailService>
    {
        private AppSettings _appSettings;
        private IMailService mailService;
        private IMasterEmployeeService _employeeService;
        private IMapper _mapper;
        private readonly IConfigureEmailTemplateService _configureEmailTemplateService;

        public MailController(IMailService mailService, IMapper mapper, IOptions<AppSettings> appSettings,IMasterEmployeeService employeeService, IConfigureEmailTemplateService configureEmailTemplateService)
        {
            this.mailService = mailService;
            _appSettings = appSettings.Value;
            _employeeService = employeeService;
            _mapper = mapper;
            _configureEmailTemplateService = configureEmailTemplateService;
        }

        [HttpPost]
        [Route("send")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> SendMail([FromForm] MailRequest request)
        {
            try
            {
                // A direct send passes no MailRequestBody, so the request's own subject and body
                // are sent as given.
                await this.mailService.SendEmailAsync(request, GetEmailSetting(_appSettings),null);
                ResponseHelper objHelper = new ResponseHelper();
                objHelper.Status = StatusCodes.Status200OK;
                objHelper.Message = "Success";
                return Ok(objHelper);
            }
            catch(Exception ex)
            {
                // Any failure still returns HTTP 200. Only the body's Status of 400 signals the
                // error, so clients must read Status.
                ResponseHelper objHelper = new ResponseHelper();
                objHelper.Status = (int)StatusCodes.Status400BadRequest;
                objHelper.Message = "Failed request";
                return Ok(objHelper);
            }
        }

        [HttpPost]
        [Route("GroupEmailsend")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> SendGroupMail([FromForm] GroupMailRequest GroupRequest)
        {
            try
            {

                int? UserId = GetUserIdFromAccessToken();
                // One MailRequest is mapped once and reused for every recipient. ToEmail, Subject
                // and Body are overwritten on each pass, and all other mapped fields are shared.
                var request = _mapper.Map<GroupMailRequest, MailRequest>(GroupRequest);
                bool isTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleComplaintText, "GroupNotification");
                // When the template is inactive, nothing is sent, but the response still reports
                // Success.
                if (isTemplateActive == true)
                {

                    // Sends one mail per id, in order. An empty list sends nothing, and a repeated
                    // id gets the mail again. An exception stops the remaining sends after earlier
                    // mails have gone out, and the reply is the 400-in-body failure.
                    foreach (var MasterEmployeeId in GroupRequest.MasterEmployeeIds)
                    {

                        request.ToEmail = await _employeeService.GetEmailFromEmployeeId(MasterEmployeeId);

                        MailRequestBody Mailbody = new MailRequestBody();
                        Mailbody.ReceiverName = await _employeeService.GetNameFromEmployeeId(MasterEmployeeId);
                        Mailbody.Message = GroupRequest.Body;
                        Mailbody.Subject = GroupRequest.Subject;
                        Mailbody.ServerPath = _appSettings.ServerPath;
                        Mailbody.LoggedInUser = await _employeeService.GetNameFromUserId(UserId);
                        Mailbody.FromEmail = await _employeeService.GetEmailFromUserId(UserId);
                        Mailbody.UserId = UserId;
                        // ModuleId and EmailTEmplateName together identify the template used for
                        // the subject and body below.
                        Mailbody.ModuleId = 4;
                        Mailbody.EmailTEmplateName = "GroupNotification";
                        // Subject and Body are built from Mailbody, so every Mailbody field must
                        // be set first. The group's Subject and Body reach the mail only through
                        // the template.
                        request.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(Mailbody);
                        request.Body = await _configureEmailTemplateService.GetBodyByModuleId(Mailbody);

                        await mailService.SendEmailAsync(request, GetEmailSetting(_appSettings), Mailbody);

                    }
                }

                ResponseHelper objHelper = new ResponseHelper();
                objHelper.Status = StatusCodes.Status200OK;
                objHelper.Message = "Success";
                return Ok(objHelper);
 
            }
            catch (Exception ex)
            {
                // Same failure convention as SendMail: HTTP 200 with Status 400 in the body.
                ResponseHelper objHelper = new ResponseHelper();
                objHelper.Status = (int)StatusCodes.Status400BadRequest;
                objHelper.Message = "Failed request";
                return Ok(objHelper);

            }
        }

    }
}
