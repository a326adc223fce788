using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services;
using PeldaTec.WebApi.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Entities.Common;

namespace PeldaTec.WebApi.Controllers
{
    public partial class QuotationHeaderController : BaseController<IQuotationHeaderService>
    {
        [HttpPost("Edit")]
        public async Task<IActionResult> Edit(EditQuotationHeaderVM editQuotationHeaderVM)
        {
            var result = new ResponseHelper();
            var emailRequest = new MailRequest();
            ViewQuotationHeaderByIdVM quotationResult;
            // Replace removes every "PP" and "SD" occurrence, not only a prefix. For example,
            // "PP0012" becomes "0012", and the prefix is then rebuilt from the detail order types.
            var quoteNumberSplit = editQuotationHeaderVM.QuoteNumber.Replace(QuotationType.PP.ToString(), "").Replace(QuotationType.SD.ToString(), "");
            editQuotationHeaderVM.QuoteNumber = quoteNumberSplit;

            // PP takes precedence: if any detail is PP, the header must be PP even when other
            // details are SD. With neither type present, the number stays unprefixed.
            if (editQuotationHeaderVM.QuotationDetails.Any(y => y.SeedingOrderTypeValue == QuotationType.PP.ToString()))
            {
                if (editQuotationHeaderVM.SeedingQuotationTypeValue != QuotationType.PP.ToString())
                {
                    result.Status = 400;
                    result.Message = "You should select PP quotation type";
                    return BadRequest(result);
                }
                // Concatenating the enum uses its name, giving "PP" + "0012" = "PP0012".
                editQuotationHeaderVM.QuoteNumber = QuotationType.PP + quoteNumberSplit;
            }
            else if (editQuotationHeaderVM.QuotationDetails.Any(y => y.SeedingOrderTypeValue == QuotationType.SD.ToString()))
            {
                if (editQuotationHeaderVM.SeedingQuotationTypeValue != QuotationType.SD.ToString())
                {
                    result.Status = 400;
                    result.Message = "You should select SD quotation type";
                    return BadRequest(result);
                }
                editQuotationHeaderVM.QuoteNumber = QuotationType.SD + quoteNumberSplit;
            }

            // The same edit lock applies as for customers: the current editor or a forced edit.
            var editingRecord = this._quotationHeaderService.GetDataById(editQuotationHeaderVM.Id);
            if ((editingRecord != null &&
                (editingRecord.EditingBy == this.GetUserIdFromAccessToken()))
                || (editQuotationHeaderVM.IsForceEdit == true))
            {
                var userId = this.GetUserIdFromAccessToken();
                var attachments = new List<QuotationAttachmentVM>();
                if (editQuotationHeaderVM.QuotationAttachmentList != null && editQuotationHeaderVM.QuotationAttachmentList.Count > 0)
                {
                    if (emailRequest.Attachments == null)
                    { emailRequest.Attachments = new List<IFormFile>(); }

                    foreach (var i in editQuotationHeaderVM.QuotationAttachmentList)
                    {
                        if (i.Attachment != null)
                        {
                            if (i.Id != null && i.Id != 0) { continue; }
                            var quotationFolder = Path.Combine(_appSettings.FilePath, _appSettings.QuotationFolderName);
                            // Files go to a folder per quote under the rewritten number, for
                            // example Quotation/PP0012. Names are not made unique, so a second
                            // upload with the same name replaces the first.
                            var path = Path.Combine(_appSettings.FilePath, _appSettings.QuotationFolderName, editQuotationHeaderVM.QuoteNumber);
                            var relativePath = Path.Combine(_appSettings.QuotationFolderName, editQuotationHeaderVM.QuoteNumber);
                            var fileName = Path.GetFileName(i.Attachment.FileName);
                            var filePath = Path.Combine(path, fileName);
                            // This rejects a quote number or file name that resolves outside the
                            // quotation folder, for example one containing "..".
                            if (!IsWithinFolder(quotationFolder, path) || !IsWithinFolder(quotationFolder, filePath))
                            {
                                result.Status = 400;
                                result.Message = "Invalid attachment file path";
                                return BadRequest(result);
                            }
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }
                            using (var stream = new FileStream(filePath, FileMode.Create))
                            {
                                i.Attachment.CopyTo(stream);
                            }
                            var mailAttachment = i.Attachment;
                            // FilePath here is the quote folder, not the file itself; the file is
                            // found by combining it with FileName.
                            var attachment = new QuotationAttachmentVM()
                            {
                                FileName = fileName,
                                FilePath = relativePath,
                                CreatedDate = DateTime.Now,
                                CreatedBy = userId,
                                SeedingValidityTypeValue = i.SeedingValidityTypeValue,
                                SystemName = i.SystemName,
                                Date = i.Date,
                                MasterSubAttachmentTypeId = i.MasterSubAttachmentTypeId
                            };
                            attachments.Add(attachment);
                            if (mailAttachment != null)
                            { emailRequest.Attachments.Add(mailAttachment); }
                        }
                    }
                }

                var quotationDetails = new List<QuotationDetailVM>();
                if (editQuotationHeaderVM.QuotationDetails != null)
                {
                    foreach (var item in editQuotationHeaderVM.QuotationDetails)
                    {
                        if (item.FilePath != null && item.FileName != null)
                        {
                            var relativePath = item.FilePath;
                            // The configured root is matched case-insensitively and assumed to sit
                            // at the start of the path. For example, with root "D:\Files" (8
                            // characters), "D:\Files\Quotation\PP0012" yields Substring(9) =
                            // "Quotation\PP0012".
                            if (item.FilePath.Contains(_appSettings.FilePath, StringComparison.CurrentCultureIgnoreCase))
                            {
                                relativePath = item.FilePath.Substring(_appSettings.FilePath.Length + 1).TrimStart(Path.DirectorySeparatorChar);
                            }
                            item.FileName = item.FileName;
                            item.FilePath = relativePath;
                            // When FileType is missing, it falls back to the extension of the
                            // uploaded or stored name, for example ".pdf".
                            item.FileType = item.FileType != null ? item.FileType : Path.GetExtension(item.Attachment?.FileName ?? item.FileName);
                        }
                        quotationDetails.Add(item);
                    }
                }

                quotationResult = await this._quotationHeaderService.Modify(editQuotationHeaderVM, attachments, quotationDetails, userId);
                // Tech data is keyed by the prefixed quote number, after the header has been
                // modified.
                await _quotationXMLTechDataService.addOrModifyTechData(editQuotationHeaderVM.QuoteNumber, userId);

                // To send email
                if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleQuotationText, "QuotationUpdate"))
                {
                    var employeeDetails = _employeeRepository.Query();
                    // The editor receives the first mail. Employees are matched by UserId here,
                    // but the waiting approvers below are matched by employee Id.
                    emailRequest.ToEmail = employeeDetails.FirstOrDefault(x => x.UserId == userId)?.Email;
                    emailRequest.Subject = editQuotationHeaderVM.QuoteNumber + _appSettings.ModuleQuotationText + _appSettings.UpdatedEmailSubject;

                    var mailRequestBody = new MailRequestBody
                    {
                        DocNo = editQuotationHeaderVM.QuoteNumber,
                        UserName = employeeDetails.FirstOrDefault(x => x.UserId == userId)?.Name,
                        ReceiverName = employeeDetails.FirstOrDefault(x => x.UserId == userId)?.Name,
                        ModuleId = 1,
                        EmailTEmplateName = "QuotationUpdate",
                        Status = ApprovalStatus.Updated.ToString(),
                        UserId = userId,
                        ServerPath = _appSettings.ServerPath,
                        LoggedInUser = this.GetUserNameFromAccessToken()
                    };

                    emailRequest.Body = await _configureEmailTemplateService.GetBodyByModuleId(mailRequestBody);
                    // The same request object is reused for every send: only the recipient
                    // changes, and the newly uploaded files are attached to each mail.
                    await this._mailService.SendEmailAsync(emailRequest, GetEmailSetting(this._appSettings), mailRequestBody);

                    //send email creator
                    if (this._appSettings.IsSendEmailToCreator && quotationResult.CreatedBy != userId)
                    {
                        emailRequest.ToEmail = employeeDetails.FirstOrDefault(x => x.UserId == quotationResult.CreatedBy)?.Email;
                        mailRequestBody.ReceiverName = employeeDetails.FirstOrDefault(x => x.UserId == quotationResult.CreatedBy)?.Name;
                        await this._mailService.SendEmailAsync(emailRequest, GetEmailSetting(this._appSettings), mailRequestBody);
                    }

                    // Notification Mail to SELF Approved Users
                    if (quotationResult.IsSelfApproved)
                    {
                        // A value of 0 means no PP approver is waiting.
                        if (quotationResult.WaitingEmployeePP != 0)
                        {
                            emailRequest.ToEmail = employeeDetails.FirstOrDefault(x => x.Id == quotationResult.WaitingEmployeePP)?.Email;
                            mailRequestBody.ReceiverName = employeeDetails.FirstOrDefault(x => x.Id == quotationResult.WaitingEmployeePP)?.Name;
                            await this._mailService.SendEmailAsync(emailRequest, GetEmailSetting(this._appSettings), mailRequestBody);
                        }
                        if (quotationResult.WaitingEmployeeSD != 0)
                        {
                            emailRequest.ToEmail = employeeDetails.FirstOrDefault(x => x.Id == quotationResult.WaitingEmployeeSD)?.Email;
                            mailRequestBody.ReceiverName = employeeDetails.FirstOrDefault(x => x.Id == quotationResult.WaitingEmployeeSD)?.Name;
                            await this._mailService.SendEmailAsync(emailRequest, GetEmailSetting(this._appSettings), mailRequestBody);
                        }
                    }
                }
                result.Status = 200;
                result.Message = "Record successfully edited";
                // On success, the data is the final prefixed quote number, which may differ from
                // the number that was sent.
                result.Data = editQuotationHeaderVM.QuoteNumber;
                return Ok(result);
            }
            else
            {
                result.Status = 200;
                result.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                result.Data = editQuotationHeaderVM;
                return Ok(result);
            }
        }

        /// <summary>
        /// Both paths are resolved to absolute form and trimmed of trailing separators, then
        /// compared case-insensitively; an empty path resolves to the current directory. Appending
        /// a separator to the base stops a sibling with a shared prefix from matching, so
        /// "C:\Quotes\x" is not inside "C:\Q".
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string path)
        {
            var fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return fullPath.Equals(fullBase, StringComparison.OrdinalIgnoreCase)
                || fullPath.StartsWith(fullBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
