using AutoMapper;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;
using PeldaTec.WebApi.ModelBinding;
using Entities.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PeldaTec.WebApi.Controllers
{
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {
        // Left out: Create stands again in MasterCustomerController.Create.cs, which is the one built (see the README).
#if CUSTOMER_CREATE_BY_DESIGNATION
        [HttpPost]
        public async Task<IActionResult> Create([FromForm(Name = "MasterCustomer")][ModelBinder(typeof(JsonWithFilesFormDataModelBinder))] CreateMasterCustomerVM createCustomerVM)
        {
            #region Parameter Validation
            // A new customer must arrive without an id; any positive Id is rejected, so only zero
            // or a negative Id gets through to validation.
            if (createCustomerVM == null || (createCustomerVM.Id != 0 && createCustomerVM.Id > 0))
                return new BadRequestObjectResult(new ErrorResponse("Invalid Customer parameter."));
            else if (User == null || User.Identity == null)
                return new BadRequestObjectResult(new ErrorResponse("Customer is not verified."));
            var ClaimInfo = new ClaimsInfo(User);
            #endregion Parameter Validation

            #region Customer Parameter Validation

            var result = _services.FindByCustomerValidation(createCustomerVM);
            if (result == null || result.IsValidSave == false)
            {
                if (result == null)
                    return new BadRequestObjectResult(new ErrorResponse("Check Parameter, is it valid ?"));
                return new BadRequestObjectResult(new ErrorResponse(result.Errors));
            }

            #endregion Customer Parameter Validation
            var responseWithData = new ResponseHelper<ApprovalResponseVM>();

            // For designation 5 or department 8, a waiting approver must exist for the customer's
            // address before anything is saved. If none is found, the request fails here with
            // nothing written.
            if ((ClaimInfo.designationId == 5 || ClaimInfo.departmentId == 8))
            {
                // A null helper is replaced with an empty one so that the data check below reads a
                // null payload instead of dereferencing null.
                responseWithData = _global.FindCustomerApprovalRequiredEmployee(createCustomerVM.UseAddress) ?? new ResponseHelper<ApprovalResponseVM>();
                if (responseWithData.data == null)
                {
                    return new BadRequestObjectResult(new ErrorResponse("Waiting Employee Not Found. Check Location and Employee ?"));
                }
            }

            var attachmentList = createCustomerVM.customerAttachments != null ? createCustomerVM.customerAttachments.ToList() : new List<CustomerAttachmentVM>();
            // The attachments are detached from the view model before it is saved, so
            // CreateCustomer never sees the files; they are stored afterwards through the
            // attachment service using the list copied just above.
            createCustomerVM.customerAttachments = null;
            var emailVM = new ViewMasterCustomerVM();

            #region Automatic Mail Option Selection

            //[Check Designation] and [Check Department] only for staff,[Div Manager], Not for [Dept Head]
            if (!(ClaimInfo.designationId == 2 || ClaimInfo.designationId == 3 || ClaimInfo.designationId == 4 || ClaimInfo.departmentId == 8))
            {
                emailVM.SeedingApprovalEvent = ApprovalEvent.Approved;
                emailVM.ApprovalType = CustomerAprovalType.NotRequired;
            }

            #endregion Automatic Mail Option Selection

            string browserName, browserVersion = null;
            browserName = Request.Headers["Browser"].ToString();
            browserVersion = Request.Headers["BrowserVersion"].ToString();

            var InweburlLH = "";
            var InweburlIS = "";

            {
                // Both links share one root made of the request's base URL, the configured path
                // and a hash-route prefix. Only the pending link is passed to the mailers below.
                var Root = url(Request) + $"{_config.Value.awsPath}/#/";

                InweburlLH = Root + "customer/pending/";
                InweburlIS = Root + "customer/details/";
            }

            #region mail Parameter
            var subject = "";
            var replaceByObject = new Dictionary<string, string>
            { };
            var pathHelper = new PathHelper();
            pathHelper.EmailJsonPath = _config.Value.EmailJsonPath;
            pathHelper.EmailTemplate = _config.Value.EmailTemplate;
            // Both the LH and HR notification lists must resolve before any customer is created. A
            // missing list fails the whole request, even when no mail would be sent for it.
            var EmailListLH = _emailMobileNotification.GetEmailAndMobileNotification("LH");

            if (EmailListLH.data == null)
                return new BadRequestObjectResult(new ErrorResponse("RM or Manager Not Found in Root Location."));
            
            var EmailListHR = _emailMobileNotification.GetEmailAndMobileNotification("HR");

            if (EmailListHR.data == null)
                return new BadRequestObjectResult(new ErrorResponse("RM or Manager Not Found in Root Location."));

            string[] lhReceiverEmail = { };
            List<int> lhReceiverEmployeeId = new();

            string[] lhCopyEmail = { };
            List<int> lhCopyEmployeeId = new();

            string[] hrReceiverEmail = { };
            List<int> hrReceiverEmployeeId = new();

            string[] hrCopyEmail = { };
            List<int> hrCopyEmployeeId = new();

            bool IsLhMail = true;
            bool IsHrMail = true;
            #endregion mail Parameter

            // Only NotRequired, Conditional or the remaining types are handled. A Conditional type
            // returns success without saving anything.
            if (emailVM.ApprovalType == CustomerAprovalType.NotRequired) // if Customer is Not Required Approval
            {
                #region Create Customer

                var resultC = _services.CreateCustomer(createCustomerVM);
                if (resultC == null || resultC.Success == false)
                    return new BadRequestObjectResult(new ErrorResponse(resultC != null ? resultC.Error : "Unable to save."));
                if (resultC.data is ApprovalResponseVM savedCustomer)
                    createCustomerVM.Id = (int?)savedCustomer.CustomerId ?? createCustomerVM.Id;


                #endregion Create Customer

                // Self-approved records use zero for the approver ids, and the caller acts as both
                // creator and approval source. The customer id is read from the save result rather
                // than from the request, because the request Id is zero for a new customer.
                var ApprovalHistoryVm = new CreateMasterCustomerApprovalHistoryVM
                {
                    approvedById = 0,
                    approvedByEmployeeId = 0,
                    documentCreatorId = ClaimInfo.employeeId,                    
                    seedingApprovalEvent = ApprovalEvent.Approved,
                    customerApprovalType = CustomerAprovalType.NotRequired,
                    approvalFromId = ClaimInfo.employeeId,
                    masterCustomerId = resultC != null ? (resultC.data != null ? (resultC.data as ApprovalResponseVM).CustomerId : null) : null
                };
                _services.CreateApprovalHistory(ApprovalHistoryVm);

                // An attachment failure is only logged; the customer stays saved and the response
                // still reports success.
                if (attachmentList != null && attachmentList.Count() > 0)
                {
                    var AttachmentResult = _globalAttachmentService.CreateCustomerAttachment(attachmentList, createCustomerVM.Id, ClaimInfo.userId, "Customer");
                    if (AttachmentResult == null || AttachmentResult.Success == false)
                        _logger.LogError("master customer attachment Error.");
                }
                return new OkObjectResult($"{createCustomerVM.CompanyName} is saved successfully.");

            }
            else if (emailVM.ApprovalType == CustomerAprovalType.Conditional) // if customer is Conditional Approval     
            {
                return new OkObjectResult("Conditional Approval.");
            }
            else
            {               
                // On the approval path, only designations 3, 4, 12 and 13 may create, and
                // designation 2 only when it has no branch. Anyone else is told who the request
                // goes to: designation 1 is reported as "admin", and any other designation uses
                // its category name.
                if (!(
                    ClaimInfo.designationId == 2 && ClaimInfo.hasBranch == false ||
                    ClaimInfo.designationId == 3 ||
                    ClaimInfo.designationId == 4 ||
                    ClaimInfo.designationId == 12 ||
                    ClaimInfo.designationId == 13
                    ))
                {
                    return new BadRequestObjectResult(new ErrorResponse($"Requested to { (ClaimInfo.designationId == 1 ? "admin" : _services.DesignationCategory(ClaimInfo.designationId)) }"));
                }
                var AddAdditionalContacts = createCustomerVM.customerContactInformations;
                // Contacts are held back from this save and are only passed on to the mail
                // requests below.
                createCustomerVM.customerContactInformations = null;
                var saveObj = _services.CreateCustomer(createCustomerVM);
                if (saveObj == null || saveObj.Success == false)
                    return new BadRequestObjectResult(new ErrorResponse(saveObj != null ? saveObj.Error : "Unable to save."));
                if (saveObj.data is ApprovalResponseVM savedCustomer)
                    createCustomerVM.Id = (int?)savedCustomer.CustomerId ?? createCustomerVM.Id;

                // Approver lookup, auto-approval and mail run for every new customer; only the
                // attachment store below depends on attachments being present.
                {
                    var ownerId = 0;
                    CreateMasterCustomerApprovalHistoryVM AutoApprovalHistoryVm = null;
                    _logger.LogInfo($"{createCustomerVM.CompanyName} Email Sending Successfully.");

                    if (saveObj != null && saveObj.data != null)
                    {
                        // The caller's own entry in the approval chain is compared with the first
                        // employee allowed to approve or reject. Auto-approval applies only when
                        // the caller's ApprovalOrder is higher than that approver's.
                        var approvalFrom = ((ApprovalResponseVM)saveObj.data).ApprovalListEmployee.Where(x => x.UserId == ClaimInfo.userId).FirstOrDefault();
                        var approvalTo = ((ApprovalResponseVM)saveObj.data).ApprovalListEmployee.Where(x => x.IsApprovalRejectAllowed == true).FirstOrDefault();

                        if(approvalFrom != null && approvalTo != null)
                        {
                            if(approvalFrom.ApprovalOrder > approvalTo.ApprovalOrder)
                            {
                                // When the next approver is a BM, the caller's approval is
                                // recorded on that approver's behalf and LH mail is suppressed.
                                if (approvalTo.Designation.RefCode == "BM")
                                {
                                    AutoApprovalHistoryVm = new CreateMasterCustomerApprovalHistoryVM
                                    {
                                        approvedById = ClaimInfo.userId,
                                        approvedByEmployeeId = ClaimInfo.employeeId,
                                        documentCreatorId = result.WaitingEmployeeId ?? 0,
                                        seedingApprovalEvent = ApprovalEvent.Approved,
                                        customerNote = createCustomerVM.Note,
                                        customerApprovalType = CustomerAprovalType.Normal,
                                        approvalFromId = result.WaitingEmployeeId ?? 0,
                                        masterCustomerId = createCustomerVM.Id
                                    };

                                    IsLhMail = false;
                                }
                                if (approvalTo.Designation.RefCode == "RM")
                                {
                                    // For an RM outside F&A, only LH mail is suppressed. For an RM
                                    // in F&A, both LH and HR mail are suppressed; the approval
                                    // history record is the same in both cases.
                                    if (!(approvalTo.Department.RefCode == "F&A"))
                                    {
                                        AutoApprovalHistoryVm = new CreateMasterCustomerApprovalHistoryVM
                                        {
                                            approvedById = ClaimInfo.userId,
                                            approvedByEmployeeId = ClaimInfo.employeeId,
                                            documentCreatorId = result.WaitingEmployeeId ?? 0,
                                            seedingApprovalEvent = ApprovalEvent.Approved,
                                            customerNote = createCustomerVM.Note,
                                            customerApprovalType = CustomerAprovalType.Normal,
                                            approvalFromId = result.WaitingEmployeeId ?? 0,
                                            masterCustomerId = createCustomerVM.Id
                                        };

                                        IsLhMail = false;
                                    }
                                    else
                                    {
                                        AutoApprovalHistoryVm = new CreateMasterCustomerApprovalHistoryVM
                                        {
                                            approvedById = ClaimInfo.userId,
                                            approvedByEmployeeId = ClaimInfo.employeeId,
                                            documentCreatorId = result.WaitingEmployeeId ?? 0,
                                            seedingApprovalEvent = ApprovalEvent.Approved,
                                            customerNote = createCustomerVM.Note,
                                            customerApprovalType = CustomerAprovalType.Normal,
                                            approvalFromId = result.WaitingEmployeeId ?? 0,
                                            masterCustomerId = createCustomerVM.Id
                                        };
                                        IsLhMail = false;
                                        IsHrMail = false;
                                    }

                                    
                                }
                                
                            }    
                           
                        }                        
                      
                        // The history row is written only when one of the BM or RM branches built
                        // it.
                        if(AutoApprovalHistoryVm != null)
                        {
                            _services.CreateApprovalHistory(AutoApprovalHistoryVm);
                        }
                        
                    }

                    if (IsLhMail)
                    {
                        // Mail goes out only when the receiver list has at least one employee id.
                        // The send is awaited, so a mail failure surfaces before the attachments
                        // are stored.
                        if (lhReceiverEmployeeId != null && lhReceiverEmployeeId.Count() > 0)
                        {
                            var lhMailObject = new MailRequest
                            {
                                ToEmail = lhReceiverEmail,
                                CcEmail = lhCopyEmail,
                                Subject = "Welcome to Northbay Sales App...",
                                CompanyName = createCustomerVM.CompanyName,
                                CustomerFileNo = createCustomerVM.FileNo,
                                AttachmentInfo = attachmentList,
                                ToEmployeeId = lhReceiverEmployeeId,
                                BccEmployeeId = lhCopyEmployeeId,
                                customerContactInformationInfo = AddAdditionalContacts
                            };
                            Task sendLH = _smtpMailService.SendLHMessage(pathHelper, InweburlLH, lhMailObject, ownerId, "Customer");
                            await sendLH;
                        }
                    }

                    if (IsHrMail)
                    {
                        if (hrReceiverEmployeeId != null && hrReceiverEmployeeId.Count() > 0)
                        {
                            var hrMailObject = new MailRequest
                            {
                                ToEmail = hrReceiverEmail,
                                CcEmail = hrCopyEmail,
                                Subject = "Welcome to Northbay Sales App...",
                                CompanyName = createCustomerVM.CompanyName,
                                CustomerFileNo = createCustomerVM.FileNo,
                                AttachmentInfo = attachmentList,
                                ToEmployeeId = hrReceiverEmployeeId,
                                BccEmployeeId = hrCopyEmployeeId,
                                customerContactInformationInfo = AddAdditionalContacts
                            };
                            // HR mail also carries the pending-customer link, the same URL the LH
                            // mail uses.
                            Task sendHR = _smtpMailService.SendHRMessage(pathHelper, InweburlLH, hrMailObject, ownerId, "Customer");
                            await sendHR;
                        }
                    }



                    #region Attachment

                    _logger.LogInfo($"{createCustomerVM.CompanyName} Email Sending Successfully.");

                    // Attachments are stored after the mails are sent and against the saved customer's Id.
                    if (attachmentList != null && attachmentList.Count() > 0)
                    {
                        var AttachmentResult = _globalAttachmentService.CreateCustomerAttachment(attachmentList, createCustomerVM.Id, ClaimInfo.userId, "Customer");

                        if (AttachmentResult == null || AttachmentResult.Success == false)
                            _logger.LogError("master customer attachment Error.");
                    }

                    #endregion Attachment
                }
                return new OkObjectResult($"{createCustomerVM.CompanyName} is saved successfully.");
            }
        }

#endif

        [HttpPut]
        [Route("UpdateCustomer")]
        public async Task<IActionResult> UpdateCustomer([FromForm(Name = "MasterCustomer")][ModelBinder(typeof(JsonWithFilesFormDataModelBinder))] EditMasterCustomerVM editCustomerVM)
        {
            #region Parameter Validation
            // An update needs a positive Id; zero and negative values are rejected.
            if (editCustomerVM == null || (editCustomerVM.Id == 0 || editCustomerVM.Id <= 0))
                return new BadRequestObjectResult(new ErrorResponse("Invalid Customer Update parameter."));
            else if (User == null || User.Identity == null)
                return new BadRequestObjectResult(new ErrorResponse("Customer is not verified."));
            var cLaims = new ClaimsInfo(User);
            #endregion Parameter Validation

            var getCustomer = _services.FindByCustomerById(editCustomerVM.Id);
            if (getCustomer == null)
                return new BadRequestObjectResult(new ErrorResponse($"{editCustomerVM.CompanyName} is not exist."));
            else if (cLaims.employeeId != getCustomer.ApprovedById)
                return new BadRequestObjectResult(new ErrorResponse($"Requested for approval."));

            ResponseHelper<ApprovalResponseVM> getApprovalData = null;
            if ((cLaims.designationId == 5 || cLaims.departmentId == 8))
            {
                getApprovalData = _global.FindCustomerApprovalRequiredEmployee(editCustomerVM.UseAddress);
                if (getApprovalData == null || getApprovalData.Data == null)
                    return new BadRequestObjectResult(new ErrorResponse("Waiting Employee Not Found. Check Location and Employee ?"));
            }

            if (editCustomerVM.customerContactInformations != null && editCustomerVM.customerContactInformations.Count() > 0)
            {
                // Contacts count as duplicates when they share both Name and Email. For example,
                // two entries with the same name and different e-mail addresses are allowed. Every
                // duplicated pair is listed in the error.
                var duplicates = editCustomerVM.customerContactInformations
                        .GroupBy(i => new { i.Name, i.Email })
                        .Where(g => g.Count() > 1)
                        .Select(g => $"{g.Key.Name} {g.Key.Email}").ToList();
                if (duplicates.Count() > 0)
                {
                    return new BadRequestObjectResult(
                        new ErrorResponse($"There are duplicates of {String.Join(", ", duplicates)}"));
                }
            }
            // customer parameter validation
            if ((editCustomerVM.Id != 0 && editCustomerVM.Id > 0) && editCustomerVM.customerContactInformations != null
                && editCustomerVM.customerContactInformations.Any(x =>
                    _services.FindCustomerContactBeforUpdateValidation(editCustomerVM.Id, x) != null))
                return new BadRequestObjectResult(new ErrorResponse(
                    $"the previous information already exist on {editCustomerVM.CompanyName}"));

            var result = _services.FindByCustomerValidation(editCustomerVM);
            var updateResult = _services.FindByCustomerById(editCustomerVM.Id);
            // The billing, credit and accounting fields are copied only after validation passes. A
            // missing credit limit is stored as "0.0".
            if (result == null || editCustomerVM == null || result.IsValidSave == false)
                return new BadRequestObjectResult(new ErrorResponse(result != null ? result.Errors : "Parameter Error.Billing,Credit,Accounting Details must be filled."));
            updateResult.BillingAmount = editCustomerVM.BillingAmount;
            updateResult.CreditLimit = editCustomerVM.CreditLimit ?? "0.0";
            updateResult.AccountingDescription = editCustomerVM.AccountingDescription;

            if (editCustomerVM.customerAttachments != null && editCustomerVM.customerAttachments.Count() > 0)
            {
                // Attachment and contact updates are written before the main save, so a failure in
                // CreateCustomer below leaves them in place.
                _globalAttachmentService.UpdateCustomerAttachment(editCustomerVM.customerAttachments, editCustomerVM.Id, cLaims.userId, "Customer");
                _logger.LogInfo($"{editCustomerVM.CompanyName} Customer attachment edit successfully.");
            }

            if (editCustomerVM.customerContactInformations != null && editCustomerVM.customerContactInformations.Count() > 0)
            {
                _services.UpdateCustomerContactInformations(editCustomerVM.Id, editCustomerVM.customerContactInformations);
                _logger.LogInfo($"{editCustomerVM.CompanyName} Customer Information edit successfully.");
            }

            // The edit model is mapped to the create model and saved through CreateCustomer.
            var serviceResult = _services.CreateCustomer(Mapper.Map<CreateMasterCustomerVM>(editCustomerVM));
            if (serviceResult == null || serviceResult.Success == false)
                return new BadRequestObjectResult(new ErrorResponse(serviceResult != null ? serviceResult.Error : "Unable to save."));


            //send mail
            _globalService.SendCustomerEmail(new CustomerEmailInforesmation
            {

                employeeId = cLaims.userId,
                layoutUrl = url(Request),
                masterCustomerId = editCustomerVM.Id,
                masterContractId = 0,
                note = editCustomerVM.Note,
                causingUpdate = true,
            });


            return new OkObjectResult($"{editCustomerVM.CompanyName} is Update successfully.");
        }
    }
}
