using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers;

public partial class DriveFlowController : BaseController<IDriveFlowService>
{
    /// <summary>
    /// Saves the form once for each order number in OrderNoList, converts any disassembly or
    /// amendment source again, and mails the new waiting user.
    /// </summary>
    [HttpPut]
    [Route("edit")]
    public async Task<IActionResult> Edit([FromForm] EditDriveFlowHeaderVM editFlowHeaderVM)
    {
        MailRequest request = new MailRequest();
        ResponseHelper response = new ResponseHelper();
        // Null when the token has no user id; the mapping check below is then skipped.
        var userId = GetUserIdFromAccessToken();

        if (userId != null)
        {
            var employeeId = _employeeRepository.Find(x => x.UserId == userId).Id;
            bool isAnyMapping = await _driveFlowMappingService.Exists(x => x.MasterEmployeeId == employeeId);
            if (!isAnyMapping)
            {
                response.Status = (int)HttpStatusCode.BadRequest;
                response.Message = "You are not mapped with drive flow.Please add mapping before create flow";
                response.Data = editFlowHeaderVM;
                return BadRequest(response);
            }
        }
        
        // A flow saved in the default status must carry no routing: branch, department,
        // sub-department and to-user must all be empty.
        var defaultStatusId = _statusRepository.Find(x => x.IsDefault).Id;

        if (defaultStatusId == editFlowHeaderVM.MasterStatusId && (editFlowHeaderVM.MasterBranchId != null || editFlowHeaderVM.MasterSubDepartmentId != null || editFlowHeaderVM.MasterDepartmentId != null || editFlowHeaderVM.ToUserId != null))
        {
            response.Status = (int)HttpStatusCode.BadRequest;
            response.Message = "Please clear data from Department,Subdepartment,Branch,ToUser to save in this status";
            response.Data = editFlowHeaderVM;
            return BadRequest(response);
        }

        List<DriveFlowAttachmentVM> driveFlowAttachmentList = new List<DriveFlowAttachmentVM>();

        if (editFlowHeaderVM.DriveFlowAttachmentList != null && editFlowHeaderVM.DriveFlowAttachmentList.Count > 0)
        {
            // New files are kept both for storage and as attachments of the transfer mail.
            if (request.Attachments == null)
            {
                request.Attachments = new List<IFormFile>();
            }

            foreach (var driveFlowAttachment in editFlowHeaderVM.DriveFlowAttachmentList)
            {
                // Only attachments with no id, or id 0, are new; ones already stored are left
                // untouched.
                if (driveFlowAttachment.Attachment != null && (driveFlowAttachment.Id == null || driveFlowAttachment.Id == 0))
                {
                    // This folder uses the document number as sent in the form, not the stored one
                    // read in the loop below.
                    string _directoryPath = Path.Combine(_appSettings.FilePath, _appSettings.DriveFlowFolderName, editFlowHeaderVM.DocumentNo);
                    // The stored path is relative to FilePath, so only the part under the root is
                    // saved.
                    string _databasePath = Path.Combine(_appSettings.DriveFlowFolderName, editFlowHeaderVM.DocumentNo, driveFlowAttachment.Attachment.FileName);
                    string _rootPath = Path.Combine(_appSettings.FilePath, _appSettings.DriveFlowFolderName);
                    // Both the folder and the full file path must resolve under the drive flow
                    // root, so a document number or file name with ".." segments is rejected
                    // before anything is written.
                    if (!IsInsideFolder(_rootPath, _directoryPath) || !IsInsideFolder(_rootPath, Path.Combine(_directoryPath, driveFlowAttachment.Attachment.FileName)))
                    {
                        response.Status = (int)HttpStatusCode.BadRequest;
                        response.Message = "Invalid document number or file name";
                        response.Data = editFlowHeaderVM;
                        return BadRequest(response);
                    }

                    if (!Directory.Exists(_directoryPath))
                    {
                        Directory.CreateDirectory(_directoryPath);
                    }

                    string _filePath = Path.Combine(_directoryPath, driveFlowAttachment.Attachment.FileName);
                    IFormFile attachment = driveFlowAttachment.Attachment;
                    // FileMode.Create overwrites any file of the same name in the folder.
                    using (FileStream stream = new FileStream(_filePath, FileMode.Create))
                    {
                        driveFlowAttachment.Attachment.CopyTo(stream);
                    }
                    DriveFlowAttachmentVM driveFlowAttachmentVM = new DriveFlowAttachmentVM();
                    driveFlowAttachmentVM.FileName = driveFlowAttachment.Attachment.FileName;
                    driveFlowAttachmentVM.FilePath = _databasePath;
                    driveFlowAttachmentVM.CreatedDate = DateTime.Now;
                    driveFlowAttachmentVM.CreatedBy = userId;
                    driveFlowAttachmentVM.SeedingValidityTypeValue = driveFlowAttachment.SeedingValidityTypeValue;
                    driveFlowAttachmentVM.SystemName = driveFlowAttachment.SystemName;
                    driveFlowAttachmentVM.Date = driveFlowAttachment.Date;
                    driveFlowAttachmentVM.MasterSubAttachmentTypeId = driveFlowAttachment.MasterSubAttachmentTypeId;
                    driveFlowAttachmentList.Add(driveFlowAttachmentVM);
                    if (attachment != null)
                    {
                        request.Attachments.Add(attachment);
                    }
                }
            }
        }
        // Each order number is saved with the same form and attachment list. An empty list
        // modifies nothing but still reports success.
        foreach (var docNo in editFlowHeaderVM.OrderNoList)
        {
            editFlowHeaderVM.OrderNumber = docNo;

            var existingData = _driveFlowService.GetDataById(editFlowHeaderVM.Id, null, false);
            // The stored document number wins; the form's value is kept only when no record is
            // found.
            editFlowHeaderVM.DocumentNo = existingData.Result?.DocumentNo ?? editFlowHeaderVM.DocumentNo;

            // Edit lock: go ahead only if there is no record, no current editor, the caller is the
            // editor, or IsForceEdit is set.
            if (existingData.Result is null || existingData.Result.EditingBy == null || existingData.Result.EditingBy == userId || (editFlowHeaderVM.IsForceEdit is true))
            {

                DriveFlowHeaderVM resultData = await _driveFlowService.Modify(editFlowHeaderVM, driveFlowAttachmentList, userId, existingData.Result);

                // A conversion history row means this flow came from another record; that source
                // is converted again with the current order number.
                var isFlowConverted = _driveFlowConversionHistoryRepository.GetAll().Where(x => x.ToConvertedId == resultData.Id).FirstOrDefault();

                //Start - Create Disassembly/Amendment
                if (isFlowConverted != null)
                {
                    // Module names are trimmed and compared case-insensitively with the configured
                    // texts.
                    string moduleName = _moduleRepository.GetAll().Where(x => x.Id == resultData.MasterModuleId).FirstOrDefault().Name;
                    if (moduleName.Trim().ToLower() == _appSettings.ModuleDisassemblyText.ToLower())
                    {
                        await _disassemblyService.ConvertToFlow(isFlowConverted.FromConvertedId, editFlowHeaderVM.OrderNumber, true);
                    }
                    else if (moduleName.Trim().ToLower() == _appSettings.ModuleAmendmentText.ToLower())
                    {
                        await _amendmentService.ConvertToFlow(isFlowConverted.FromConvertedId, editFlowHeaderVM.OrderNumber, true);
                    }
                }
                //End - Create Disassembly/Amendment

                bool isEmailTemplateActive = resultData.IsEmailToFlow ? await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFlowText, "FlowTransfer") : false;

                if (isEmailTemplateActive)
                {
                    MailRequestBody mailData = new MailRequestBody();
                    // Mail goes out only when the waiting user changed, that is, when the flow
                    // moved to someone else.
                    if (resultData.WaitingUserId != existingData.Result.WaitingUserId)
                    {
                        request.ToEmail = _employeeRepository.Query().Where(x => x.Id == resultData.WaitingUserId).FirstOrDefault()?.Email;
                        mailData.DocNo = resultData.DocumentNo;
                        mailData.UserName = GetUserNameFromAccessToken();
                        mailData.ReceiverName = _employeeRepository.Query().Where(x => x.Id == resultData.WaitingUserId).FirstOrDefault()?.Name;
                        // Same module id as the reminder mail below; keep the two in step.
                        mailData.ModuleId = 3;
                        mailData.EmailTEmplateName = "FlowTransfer";
                        mailData.Subject = resultData.Subject;
                        mailData.LastComment = editFlowHeaderVM.Comment;
                        mailData.OrderNO = resultData.OrderNumber;
                        mailData.LoggedInUser = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault()?.Name;
                        mailData.ServerPath = _appSettings.ServerPath;

                        request.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailData);
                        request.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailData);
                        // The same request, with every new file attached, is reused for each order
                        // number.
                        await _mailService.SendEmailAsync(request, GetEmailSetting(_appSettings), mailData);
                    }
                }
            }
            else
            {
                // Order numbers handled earlier in the loop stay saved when this returns, and the
                // lock refusal comes back as 200.
                response.Status = (int)HttpStatusCode.OK;
                response.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                response.Data = editFlowHeaderVM;
                return Ok(response);
            }
        }
        response.Status = (int)HttpStatusCode.OK;
        response.Message = "Record successfully edited";
        response.Data = editFlowHeaderVM;
        return Ok(response);
    }
    /// <summary>
    /// Sends the FlowTransfer mail for every reminder the service returns.
    /// </summary>
    [HttpPut]
    [Route("reminder/notification-email")]
    public async Task<IActionResult> AddFlowReminderNotificationEmail()
    {
        try
        {
            List<FlowReminderNotificationVM> getFlowReminderNotification = await _driveFlowService.FlowReminderNotification();
            ResponseHelper response = new ResponseHelper();
            DateTime currentDateTime = DateTime.Now;
            // Null gives 400; an empty list gives 200 with no mail sent.
            if (getFlowReminderNotification == null)
            {
                return BadRequest("No Reminder Notification List ");
            }
            foreach (var flowReminderNotification in getFlowReminderNotification)
            {
                bool isEmailTemplateActive = await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFlowText, "FlowTransfer");

                if (isEmailTemplateActive)
                {
                    // A new request for each reminder, so recipients and attachments do not carry
                    // over from one mail to the next.
                    MailRequest request = new MailRequest();
                    MailRequestBody mailData = new MailRequestBody();
                    request.ToEmail = flowReminderNotification.Email;
                    mailData.DocNo = flowReminderNotification.DocNo;
                    // There is no logged-in sender here, so the recipient's email fills the user
                    // and logged-in fields.
                    mailData.UserName = flowReminderNotification.Email;
                    mailData.ReceiverName = flowReminderNotification.ReceiverName;
                    mailData.ModuleId = 3;
                    mailData.EmailTEmplateName = "FlowTransfer";
                    mailData.Subject = flowReminderNotification.Subject;
                    mailData.LastComment = flowReminderNotification.LastComment;
                    // OrderNO takes the document number, unlike Edit, which uses the order number.
                    mailData.OrderNO = flowReminderNotification.DocNo;
                    mailData.LoggedInUser = flowReminderNotification.Email;
                    mailData.ServerPath = _appSettings.ServerPath;

                    request.Subject = await _configureEmailTemplateService.GetSubjectByModuleId(mailData);
                    request.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailData);
                    await _mailService.SendEmailAsync(request, GetEmailSetting(_appSettings), mailData);
                }
            }
            response.Status = (int)HttpStatusCode.OK;
            response.Message = "Record successfully Notification send to the users";
            return Ok(response);
        }
        catch (Exception)
        {
            throw;
        }

    }
}
