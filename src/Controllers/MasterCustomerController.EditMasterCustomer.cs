using PeldaTec.Contracts;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using PeldaTec.Entities.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldaTec.Services;
using Microsoft.Data.SqlClient;

namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {
        [HttpPut]
        [Route("EditMasterCustomer")]
        public async Task<IActionResult> EditMasterCustomer([FromForm] EditMasterCustomerVM editCustomerVM)
        {
            var response = new ResponseHelper();
            MailRequest mailRequest = new MailRequest();
            // Unlike Create, this check ignores IsActive, so an inactive customer with the same
            // name, office and addresses still conflicts. The record's own Id is excluded so it
            // cannot conflict with itself.
            var CustomerExistingData = await _masterCustomerService.Exists(x=> x.Name==editCustomerVM.Name && x.MasterSalesOfficeId==editCustomerVM.MasterSalesOfficeId && x.BillingAddress==editCustomerVM.BillingAddress && x.ShippingAddress == editCustomerVM.ShippingAddress &&
            x.Id != editCustomerVM.Id && !x.IsDelete);
            if (CustomerExistingData)
            {
                response.Status = 409;
                response.Message = "Data already exist";
                response.Data = editCustomerVM;
                return Conflict(response);
            }
            var userId = GetUserIdFromAccessToken();

            var resultData=await _masterCustomerService.GetDataById(editCustomerVM.Id,null);
            // The edit runs only for the user recorded in EditingBy, or when IsForceEdit is set. A
            // forced edit proceeds even if no record was found.
            if ((resultData != null && resultData.EditingBy == GetUserIdFromAccessToken()) || editCustomerVM.IsForceEdit == true)
            {
                List<CustomerAttachmentVM> attachmentData = new List<CustomerAttachmentVM>();

                if (editCustomerVM.CustomerAttachmentList != null && editCustomerVM.CustomerAttachmentList.Count > 0)
                {
                    if (mailRequest.Attachments == null)
                    {
                        mailRequest.Attachments = new List<IFormFile>();
                    }
                    foreach (var item in editCustomerVM.CustomerAttachmentList)
                    {
                        if (item.Attachment != null)
                        {
                            // Only new attachments (Id null or 0) are written. Rows that already
                            // have an Id are skipped even when a file is sent with them.
                            if (item.Id ==0 || item.Id == null)
                            {
                                // Edited customer files go to the amendment folder, not to the
                                // customer folder that Create uses.
                                string file = Path.Combine(_appSettings.FilePath, _appSettings.AmendmentFolderName);
                                string attachmentFileName = Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(item.Attachment.FileName);
                                string partialPath = Path.Combine(_appSettings.AmendmentFolderName, attachmentFileName);
                                //Check if the amendment folder exists
                                if (!Directory.Exists(file))
                                {
                                    Directory.CreateDirectory(file);
                                }

                                var filePath = Path.Combine(file, attachmentFileName);
                                using (var stream = new FileStream(filePath, FileMode.Create))
                                {
                                    item.Attachment.CopyTo(stream);
                                }
                                var attachmentFile = item.Attachment;                                
                                var customerAttachmentVM = new CustomerAttachmentVM();
                                // The stored FileName is the name exactly as the client sent it,
                                // while the disk name goes through Path.GetFileName.
                                customerAttachmentVM.FileName = item.Attachment.FileName;
                                customerAttachmentVM.FilePath = partialPath;
                                customerAttachmentVM.SeedingValidityTypeValue = item.SeedingValidityTypeValue;
                                customerAttachmentVM.SystemName = item.SystemName;
                                customerAttachmentVM.Date = item.Date;
                                customerAttachmentVM.CreatedDate = DateTime.Now;
                                customerAttachmentVM.CreatedBy = GetUserIdFromAccessToken();
                                customerAttachmentVM.MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId;
                                

                                attachmentData.Add(customerAttachmentVM);
                                if (attachmentFile != null)
                                {
                                    mailRequest.Attachments.Add(attachmentFile);
                                }
                            }                             
                        }
                    }
                }

                List<CustomerContactInformationVM> contactData = new List<CustomerContactInformationVM>();

                var customerNumber = _CustomerContractInfoRepository.GetAll();
                foreach (var item in editCustomerVM.CustomerContactInformation)
                {
                    // Contacts are checked against every stored contact, not just this customer's.
                    // Any other row with the same Name, Mobile and Email causes a conflict.
                    var customerExist = customerNumber.Where(cus => cus.Id != item.Id && cus.Name == item.Name && cus.Mobile == item.Mobile && cus.Email == item.Email).FirstOrDefault();
                    if (customerExist != null)
                    {
                        response.Status = 409;
                        response.Message = "Customer contact already exist ";
                        return Conflict(response);
                    }
                    // Only contacts with Id 0 are collected as new; existing contacts reach Modify
                    // through editCustomerVM.
                    if (item.Id == 0)
                    {
                        var customerContact = new CustomerContactInformationVM();
                        customerContact.Name = item.Name;
                        customerContact.Mobile = item.Mobile;
                        customerContact.Email = item.Email;
                        customerContact.CreatedDate = DateTime.Now;
                        customerContact.CreatedBy = userId;

                        contactData.Add(customerContact);
                    }
                }
                if(editCustomerVM.MasterContainerNumberId != null)
                {
                    bool containerNumberExits;
                    containerNumberExits = await _masterContainerNumberService.Exists(x => x.Id == editCustomerVM.MasterContainerNumberId 
                    && x.MasterFrieghtTermId == (int)editCustomerVM.MasterFrieghtTermId 
                    && x.MasterDeliveryTermId == (int)editCustomerVM.MasterDeliveryTermId 
                    && x.PF == editCustomerVM.PF);
                    if(containerNumberExits){
                        await _masterCustomerService.Modify(editCustomerVM, contactData, attachmentData, userId);

                        response.Status = 200;
                        response.Message = "Record successfully edited";
                        response.Data = editCustomerVM;
                        return Ok(response);
                    }
                    else
                    {
                        response.Status = StatusCodes.Status400BadRequest;
                        response.Message = "Container Number properties does not match" ; 
                        return BadRequest(response);
                    }                    
                }
                
                await _masterCustomerService.Modify(editCustomerVM, contactData, attachmentData, userId);

                response.Status = 200;
                response.Message = "Record successfully edited";
                response.Data = editCustomerVM;
                return Ok(response);
            }
            else
            {
                // A refused edit still returns HTTP 200, so callers must read the message to tell
                // it apart from success.
                response.Status = 200;
                response.Message = "Sorry, You cannot perform action as already other user is editing the same record";
                response.Data = editCustomerVM;
                return Ok(response);
            }
        }
    }
}
