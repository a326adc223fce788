using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Contracts;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {
        /// <summary>
        /// Method to create customer
        /// </summary>
        /// <param name="createCustomerVM"></param>
        /// <returns></returns>
        [HttpPost(nameof(Create))]
        public async Task<IActionResult> Create([FromForm] CreateMasterCustomerVM createCustomerVM)
        {
            var response = new ResponseHelper();
            var mailrequest = new MailRequest();
            var attachments = new List<CustomerAttachmentVM>();

            // The model state check runs before any database query or file write, so an invalid
            // form never touches storage.
            if (!ModelState.IsValid)
            {
                response.Status = StatusCodes.Status424FailedDependency;
                response.Message = "Failed request";
                return BadRequest(response);
            }
            // Only active, non-deleted customers count as duplicates. A soft-deleted or inactive
            // customer with the same name, sales office and both addresses does not block
            // creation.
            var dataExist = await _masterCustomerService.Exists(x =>
                             x.Name == createCustomerVM.Name
                             && x.MasterSalesOfficeId == createCustomerVM.MasterSalesOfficeId
                             && x.BillingAddress == createCustomerVM.BillingAddress
                             && x.ShippingAddress == createCustomerVM.ShippingAddress
                             && x.IsDelete == false
                             && x.IsActive == true
                          );
            if (dataExist == true)
            {
                response.Status = StatusCodes.Status409Conflict;
                response.Message = "Data already exist";
                response.Data = createCustomerVM;
                return Conflict(response);
            }
            int? userId = GetUserIdFromAccessToken();

            List<CustomerContactInformationVM> customerContactList = new List<CustomerContactInformationVM>();
            var viewMasterCustomerVM = new ViewMasterCustomerVM();
            #region Customer Attachment
            if (createCustomerVM.CustomerAttachmentList != null && createCustomerVM.CustomerAttachmentList.Count > 0)
            {
                if (mailrequest.Attachments == null)
                {
                    mailrequest.Attachments = new List<IFormFile>();
                }
                foreach (var item in createCustomerVM.CustomerAttachmentList)
                {

                    // Path.GetFileName drops any directory part in the client-supplied name, so
                    // the file is always written directly inside folderPath.
                    var fileName = Path.GetFileName(item.Attachment.FileName);
                    // The 32-hex-digit GUID prefix keeps uploads with the same name apart. Without
                    // it, FileMode.Create would overwrite an earlier file; for example, "a.pdf" is
                    // stored as "<32 hex>_a.pdf".
                    var storedFileName = Guid.NewGuid().ToString("N") + "_" + fileName;
                    var folderPath = Path.Combine(_appSettings.FilePath, _appSettings.CustomerFolderName);
                    // The record keeps this path relative to _appSettings.FilePath rather than the
                    // absolute disk path.
                    var fileRoute = Path.Combine(_appSettings.CustomerFolderName, storedFileName);
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    var path = Path.Combine(folderPath, storedFileName);
                    using (var fileStream = new FileStream(path, FileMode.Create))
                    {
                        item.Attachment.CopyTo(fileStream);
                    }
                    var file = item.Attachment;
                    var customerAttachmentVM = new CustomerAttachmentVM()
                    {
                        FileName = fileName,
                        FilePath = fileRoute,
                        SeedingValidityTypeValue = item.SeedingValidityTypeValue,
                        SystemName = item.SystemName,
                        Date = item.Date,
                        CreatedDate = System.DateTime.Now,
                        CreatedBy = GetUserIdFromAccessToken(),
                        MasterSubAttachmentTypeId = item.MasterSubAttachmentTypeId
                    };
                    attachments.Add(customerAttachmentVM);

                    if (file != null)
                    {
                        mailrequest.Attachments.Add(file);
                    }

                }
            }
            #endregion
            #region Customer Contact List
            if (createCustomerVM.CustomerContactInformation != null)
            {
                // The group key is the Name and Email pair compared with ordinal, case-sensitive
                // string equality. The same name with a different email is allowed, and "A@x" and
                // "a@x" count as different.
                var checkDuplicate = createCustomerVM.CustomerContactInformation.GroupBy(i => new { i.Name, i.Email }).Where(g => g.Count() > 1).ToList();
                if (checkDuplicate.Count > 0)
                {
                    response.Status = StatusCodes.Status400BadRequest;
                    response.Message = "Customer contact must be unique";
                    return BadRequest(response);
                }
                // Fetch customer contact information
                foreach (var item in createCustomerVM.CustomerContactInformation)
                {
                    var customerContactVM = new CustomerContactInformationVM()
                    {
                        Name = item.Name,
                        Mobile = item.Mobile,
                        Email = item.Email,
                        CreatedDate = System.DateTime.Now,
                        CreatedBy = userId
                    };
                    customerContactList.Add(customerContactVM);
                }
            }
            #endregion
            // Add container number is exists
            if (createCustomerVM.MasterContainerNumberId != null)
            {
                // The container number must match the freight term, delivery term and PF exactly.
                // Otherwise the request fails and no customer is created.
                var isContainerNumberValid = await _masterContainerNumberService.Exists(x => x.Id == createCustomerVM.MasterContainerNumberId
                                                                                        && x.MasterFrieghtTermId == createCustomerVM.MasterFrieghtTermId
                                                                                        && x.MasterDeliveryTermId == createCustomerVM.MasterDeliveryTermId
                                                                                        && x.PF == createCustomerVM.PF);
                if (isContainerNumberValid)
                {
                    // Save follows Create in both branches, so the customer, its contacts and its
                    // attachments are persisted together.
                    viewMasterCustomerVM = await _masterCustomerService.Create(createCustomerVM, customerContactList, attachments, GetUserIdFromAccessToken());
                    await _masterCustomerService.Save();
                }
                else
                {
                    response.Status = StatusCodes.Status400BadRequest;
                    response.Message = "Container Number properties does not match";
                    return BadRequest(response);
                }
            }
            else
            {
                viewMasterCustomerVM = await _masterCustomerService.Create(createCustomerVM, customerContactList, attachments, GetUserIdFromAccessToken());
                await _masterCustomerService.Save();
            }
            response.Status = StatusCodes.Status200OK;
            response.Message = "Record successfully created";
            // The response echoes the submitted form, not the view model returned by Create.
            response.Data = createCustomerVM;

            return Ok(response);
        }
    }
}
