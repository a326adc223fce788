using AutoMapper;
using Contract.Common;
using Contracts.Common;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Spreadsheet;
using PeldaTec.Contracts;
using PeldaTec.Entities;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Filters;
using PeldaTec.WebApi.Helpers;
using Entities.ViewModel;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using log4net;
using System.Diagnostics.Metrics;

namespace PeldaTec.WebApi.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public partial class MasterCustomerController : BaseController<IMasterCustomerService>
    {
        private IMasterCustomerService _masterCustomerService;
        private ITokenService _tokenService;
        private readonly IMapper _mapper;
        private readonly AppSettings _appSettings;
        private IMasterContainerNumberService _masterContainerNumberService;
        private readonly IRepository<MasterCustomerContactInformation> _CustomerContractInfoRepository;
        private readonly IConfigureEmailTemplateService _configureEmailTemplateService;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IMailService _mailService;
        private readonly IRepository<MasterCustomer> _customerRepository;
        private readonly IRepository<MasterFreightTerm> _masterFreightTerm;
        private readonly IRepository<MasterTransporterTerm> _masterTransporterTerm;
        private readonly IRepository<MasterCountry> _masterCountry;
        private readonly IRepository<MasterState> _masterState;
        private readonly IRepository<MasterCity> _masterCity;
        private readonly IRepository<MasterDistrict> _masterDistrict;
        private readonly IRepository<MasterIndustryType> _masterIndustryType;
        private readonly IRepository<SeedingCustomerCategory> _seedingCustomerCategory;
        private readonly IRepository<MasterPlant> _masterPlant;
        private readonly IRepository<MasterGSTTerm> _masterGstTerm;
        private readonly IRepository<MasterApplication> _masterApplication;
        private readonly IRepository<MasterPaymentTerm> _masterPaymentTerm;
        private readonly IRepository<MasterTaxClass> _masterTaxClass;
        private readonly IRepository<MasterDeliveryTerm> _masterDeliveryTerm;
        private readonly IRepository<MasterRegion> _masterRegion;
        private readonly IRepository<MasterBranch> _masterBranch;
        private readonly IRepository<MasterSalesOffice> _masterSalesOffice;
        private readonly IRepository<MasterContainerNumber> _masterContainer;
        private IQuotationHeaderService _quotationHeaderService;
        private readonly IWebHostEnvironment _env;
        public MasterCustomerController(IWebHostEnvironment env, IMasterCustomerService masterCustomerService, ITokenService tokenService, IMapper mapper, IOptions<AppSettings> appSettings, IMasterContainerNumberService masterContainerNumberService, IUnitOfWork unitOfWork, IConfigureEmailTemplateService configureEmailTemplateService, IMailService mailService, IQuotationHeaderService quotationHeaderService)
        {
            _masterCustomerService = masterCustomerService;
            _mapper = mapper;
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
            _CustomerContractInfoRepository = unitOfWork.GetRepository<MasterCustomerContactInformation>();
            _masterContainerNumberService = masterContainerNumberService;
            _configureEmailTemplateService = configureEmailTemplateService;
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _mailService = mailService;
            _customerRepository = unitOfWork.GetRepository<MasterCustomer>();
            _masterFreightTerm = unitOfWork.GetRepository<MasterFreightTerm>();
            _masterTransporterTerm = unitOfWork.GetRepository<MasterTransporterTerm>();
            _masterCountry = unitOfWork.GetRepository<MasterCountry>();
            _masterState = unitOfWork.GetRepository<MasterState>();
            _masterCity = unitOfWork.GetRepository<MasterCity>();
            _masterDistrict = unitOfWork.GetRepository<MasterDistrict>();
            _masterIndustryType = unitOfWork.GetRepository<MasterIndustryType>();
            _seedingCustomerCategory = unitOfWork.GetRepository<SeedingCustomerCategory>();
            _masterPlant = unitOfWork.GetRepository<MasterPlant>();
            _masterGstTerm = unitOfWork.GetRepository<MasterGSTTerm>();
            _masterApplication = unitOfWork.GetRepository<MasterApplication>();
            _masterPaymentTerm = unitOfWork.GetRepository<MasterPaymentTerm>();
            _masterTaxClass = unitOfWork.GetRepository<MasterTaxClass>();
            _masterDeliveryTerm = unitOfWork.GetRepository<MasterDeliveryTerm>();
            _masterBranch = unitOfWork.GetRepository<MasterBranch>();
            _masterSalesOffice = unitOfWork.GetRepository<MasterSalesOffice>();
            _masterContainer = unitOfWork.GetRepository<MasterContainerNumber>();
            _quotationHeaderService = quotationHeaderService;
            _masterRegion = unitOfWork.GetRepository<MasterRegion>();
            _env = env;
        }
        [HttpGet("getalls")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAlls(bool isEmployeerWise = false, bool employeeBranchOnly = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterCustomerVM> resultMasterCustomer = new List<ViewMasterCustomerVM>();
            if(GetUserRoleFromAccessToken() != _appSettings.AdminRoleText && isEmployeerWise | employeeBranchOnly)
            {
                resultMasterCustomer = await Task.FromResult(_masterCustomerService.GetAllData(isEmployeerWise, employeeBranchOnly, GetUserIdFromAccessToken()));
            }
            else
            {
                resultMasterCustomer = await Task.FromResult(_masterCustomerService.GetAllData(isEmployeerWise, employeeBranchOnly));
            }
            
            foreach (ViewMasterCustomerVM masterCustomerVM in resultMasterCustomer)
            {
                if(masterCustomerVM.Attachments != null)
                {
                    foreach (var attachment in masterCustomerVM.Attachments)
                    {
                        attachment.FilePath = Path.Combine(_appSettings.VirtualPath, attachment.FilePath);
                    }
                }
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = resultMasterCustomer;
            return Ok(responseHelper);
        }

        [HttpGet("{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetById(int id, bool? editable = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            MasterCustomerVM masterCustomerVM = new MasterCustomerVM();
            if (editable == true)
            {
                var UserId = GetUserIdFromAccessToken();
                masterCustomerVM = await _masterCustomerService.GetDataById(id, UserId);
            }
            else
            {
                masterCustomerVM = await _masterCustomerService.GetDataById(id);
            }

            if (masterCustomerVM == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = masterCustomerVM;
                return NoContent();
            }

            foreach (var attachment in masterCustomerVM.Attachments)
            {
                attachment.FilePath = Path.Combine(_appSettings.VirtualPath, attachment.FilePath);
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = masterCustomerVM;
            return Ok(responseHelper);
        }

        [HttpGet("GetPendingApproval/{CustomerAprovalTypeValue}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetPendingApproval(string CustomerAprovalTypeValue)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterCustomerVM> resultMasterCustomer = new List<ViewMasterCustomerVM>();
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                resultMasterCustomer = await Task.FromResult(_masterCustomerService.GetPendingApproval(CustomerAprovalTypeValue, GetUserIdFromAccessToken())).Result;
            }
            else
            {
                resultMasterCustomer = await Task.FromResult(_masterCustomerService.GetPendingApproval(CustomerAprovalTypeValue)).Result;
            }
                
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = resultMasterCustomer;
            return Ok(responseHelper);
        }

        [HttpGet("cancelEditing/{id}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> CancelEditing(int id)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            await _masterCustomerService.CancelEditingById(id, (int)GetUserIdFromAccessToken());
            responseHelper.Status = 200;
            responseHelper.Message = "Success";
            responseHelper.Data = id;
            return Ok(responseHelper);
        }
        [HttpGet]
        [Route("GetDataForDDSelection")]
        [ServiceFilter(typeof(TokenVerify))]

        public async Task<IActionResult> GetDataForDDSelection()
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<SelectionDataVM> result = await Task.FromResult(_masterCustomerService.GetDataForDDSelection());
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = result;
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet]
        [Route("GetBySalesOfficeId")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetBySalesOfficeId([FromQuery] int salesOfficeId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<SelectionDataVM> result = await Task.FromResult(_masterCustomerService.GetDataBySalesOfficeId(salesOfficeId));
            if (result == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Data not found";
                responseHelper.Data = result;
                return NoContent();
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpPost("GetByFilter")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilter(ViewCustomerByFilterVM viewCustomerByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewMasterCustomerVM> resoultMasterCustomer = new List<ViewMasterCustomerVM>(); 
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                resoultMasterCustomer = await _masterCustomerService.GetByFilter(viewCustomerByFilterVM, GetUserIdFromAccessToken());
            }
            else
            {
                resoultMasterCustomer = await _masterCustomerService.GetByFilter(viewCustomerByFilterVM);
            }

            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = resoultMasterCustomer;
            return Ok(responseHelper);
        }
        [HttpGet("GetAttachment/{headerId}")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAttachment(int headerId)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            List<ViewAttachmentVM> result = await _masterCustomerService.GetAttachment(headerId);
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = result;
            return Ok(responseHelper);
        }

        [HttpGet("GetAllByPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetAllByPagination(int PageNumber,
           int PageSize,bool isEmployeerWise = false, bool employeeBranchOnly = false)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterCustomerVM> resultMasterCustomer = new PaginationResult<ViewMasterCustomerVM>();
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText && isEmployeerWise | employeeBranchOnly)
            {
                resultMasterCustomer = await _masterCustomerService.GetAllDataByPagination(isEmployeerWise, employeeBranchOnly,PageNumber, PageSize, GetUserIdFromAccessToken());
            }
            else
            {
                resultMasterCustomer = await _masterCustomerService.GetAllDataByPagination(isEmployeerWise, employeeBranchOnly,PageNumber, PageSize);
            }      

            foreach (ViewMasterCustomerVM masterCustomerVM in resultMasterCustomer.Items)
            {
                if (masterCustomerVM.Attachments != null)
                {
                    foreach (var attachment in masterCustomerVM.Attachments)
                    {
                        attachment.FilePath = Path.Combine(_appSettings.VirtualPath, attachment.FilePath);
                    }
                }
            }
            responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = resultMasterCustomer;
            return Ok(responseHelper);
        }

        [HttpPost("GetByFilterPagination")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> GetByFilterPagination(int PageNumber,
           int PageSize,
           ViewCustomerByFilterVM viewCustomerByFilterVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            PaginationResult<ViewMasterCustomerVM> resultMasterCustomer = new PaginationResult<ViewMasterCustomerVM>();
            if (GetUserRoleFromAccessToken() != _appSettings.AdminRoleText)
            {
                resultMasterCustomer = await _masterCustomerService.GetByFilterPagination(PageNumber,
           PageSize, viewCustomerByFilterVM, GetUserIdFromAccessToken());
            }
            else
            {
                resultMasterCustomer = await _masterCustomerService.GetByFilterPagination(PageNumber,
           PageSize, viewCustomerByFilterVM);
            }

                foreach (ViewMasterCustomerVM masterCustomerVM in resultMasterCustomer.Items)
                {
                    if (masterCustomerVM.Attachments != null)
                    {
                        foreach (var attachment in masterCustomerVM.Attachments)
                        {
                            attachment.FilePath = Path.Combine(_appSettings.VirtualPath, attachment.FilePath);
                        }
                    }
                }
                responseHelper.Status = 200;
            responseHelper.Message = "Get Data Successfully";
            responseHelper.Data = resultMasterCustomer;
            return Ok(responseHelper);
        }

        [HttpPost]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> Add([FromForm] CreateMasterCustomerVM createCustomerVM)
        {
            ResponseHelper responseHelper = new ResponseHelper();
            int? employeeId = null;
            if (createCustomerVM == null)
            {
                responseHelper.Status = 204;
                responseHelper.Message = "Custumer detail not passed";
                responseHelper.Data = null;
                return BadRequest(responseHelper);
            }
            HttpRequest request = Request;
            var Id = GetUserIdFromAccessToken();
            createCustomerVM.CustomerTemp.CreatedById = Id;
            createCustomerVM.CustomerTemp.UpdatedById = Id;
            var files = Request.Form.Files;

            var AttachmentId = Request.Form["AttachmentId"];
            var AttachmentFile = files.GetFiles("AttachmentFile");

            var supportingDocumentId = Request.Form["supportingDocumentId"];
            var SupportingDocumentFile = files.GetFiles("SupportingDocumentFile");
            var fileCount = 0;
            if (files.Count > 0)
            {
                foreach (var file in AttachmentFile)
                {
                    var directoryPath = Path.Combine(_appSettings.FilePath, _appSettings.CustomerMasterExcelFile) + "/";
                    var fileName = Path.GetFileName(AttachmentId + "-" + file.FileName);
                    var filePath = Path.Combine(directoryPath, fileName);
                    if (file.Length > 0)
                    {
                        if (!Directory.Exists(directoryPath))
                        {
                            Directory.CreateDirectory(directoryPath);
                        }
                        using (FileStream stream = new FileStream(filePath, FileMode.Create))
                        {
                            if (file != null)
                            {
                                await file.CopyToAsync(stream);
                                createCustomerVM.CustomerAttachment[fileCount].CreatedById = Id;
                                createCustomerVM.CustomerAttachment[fileCount].UpdatedById = Id;
                            }
                        }
                        SetDataOfMasterAttachment(AttachmentId.ToString(), fileName, directoryPath, createCustomerVM, false, fileCount);
                    }
                    else
                    {
                        SetDataOfMasterAttachment(AttachmentId.ToString(), fileName, filePath, createCustomerVM, false, fileCount);
                    }
                    fileCount++;
                }
                fileCount = 0;
                foreach (var file in SupportingDocumentFile)
                {
                    var directoryPath = Path.Combine(_appSettings.FilePath, _appSettings.CustomerMasterExcelFile) + "/";
                    var fileName = Path.GetFileName(supportingDocumentId + "-" + file.FileName);
                    var filePath = Path.Combine(directoryPath, fileName);
                    if (file.Length > 0)
                    {
                        if (!Directory.Exists(directoryPath))
                        {
                            Directory.CreateDirectory(directoryPath);
                        }
                        using (FileStream stream = new FileStream(filePath, FileMode.Create))
                        {
                            if (SupportingDocumentFile != null)
                            {
                                await file.CopyToAsync(stream);
                                createCustomerVM.SupportedDocuments[fileCount].CreatedById = Id;
                                createCustomerVM.SupportedDocuments[fileCount].UpdatedById = Id;
                            }
                        }
                        SetDataOfMasterAttachment(supportingDocumentId.ToString(), fileName, directoryPath, createCustomerVM, false, fileCount, true);
                    }
                    else
                    {
                        SetDataOfMasterAttachment(supportingDocumentId.ToString(), fileName, filePath, createCustomerVM, false, fileCount, true);
                    }
                    fileCount++;
                }
            }

            MasterCustomerVM masterCustomerVM = new MasterCustomerVM();
            masterCustomerVM = createCustomerVM.CustomerTemp;
            string addressseperator = "\n";
            masterCustomerVM.RegisteredOfficeAddress = createCustomerVM.RegisteredOfficeAddress;
            masterCustomerVM.RegisteredOfficeAddress = string.Concat(masterCustomerVM.RegisteredOfficeAddress, addressseperator, masterCustomerVM.RegisteredOfficeLine1, addressseperator, masterCustomerVM.RegisteredOfficeLine2, addressseperator, masterCustomerVM.RegisteredOfficeLine3, addressseperator, masterCustomerVM.RegisteredOfficeLine4);

            masterCustomerVM.PhysicalAddress = string.Concat(masterCustomerVM.PhysicalAddress, addressseperator, masterCustomerVM.PhysicalLine1, addressseperator, masterCustomerVM.PhysicalLine2, addressseperator, masterCustomerVM.PhysicalLine3, addressseperator, masterCustomerVM.PhysicalLine4);

            masterCustomerVM.GSTAddress = string.Concat(masterCustomerVM.GSTAddress, addressseperator, masterCustomerVM.GSTLine1, addressseperator, masterCustomerVM.GSTLine2, addressseperator, masterCustomerVM.GSTLine3, addressseperator, masterCustomerVM.GSTLine4);

            createCustomerVM.CustomerTemp.CustomerCreditAttachment = new List<MasterAttachmentVM>();
            createCustomerVM.CustomerTemp.CustomerCreditAttachment = createCustomerVM.CustomerAttachment;
            MasterCustomerVM resultMasterCustomerVM = await _masterCustomerService.Add(createCustomerVM.CustomerTemp, createCustomerVM.CreditBureauJson);
            if(masterCustomerVM.CustomerCode != null)
            {
                masterCustomerVM.CustomerCode = "BRGLB"+ masterCustomerVM.CustomerCode;
            }
            var masterCustomerAttachment = await generateMasterCustomerAttachment(resultMasterCustomerVM.CustomerId, CustomerAprovalType.CustomerMaster.ToString());
            masterCustomerVM.CustomerAttachment = new List<IFormFile>();
            masterCustomerVM.CustomerAttachment.Add(masterCustomerAttachment);
            _quotationHeaderService.SendMail(resultMasterCustomerVM.CustomerId, ((int)CustomerAprovalType.CustomerMaster).ToString(), GetUserIdFromAccessToken(), createCustomerVM.createdByEmail);
            return Ok(responseHelper);
        }
        private async Task<IFormFile> generateMasterCustomerAttachment(int id, string CustomerAprovalTypeValue)
        {
            string sourceFilePath = null;
            string destinationFilePath = null;
            string fileName = null;

            var ContentRootPath = _env.ContentRootPath;
            if (CustomerAprovalTypeValue == CustomerAprovalType.CustomerCreditApproval.ToString())
            {
                sourceFilePath = Path.Combine(_env.ContentRootPath, "wwwroot", "Files", "Customer_Credit_Approval_Form.xlsx");
            }
            else if (CustomerAprovalTypeValue == CustomerAprovalType.CustomerMaster.ToString())
            {
                sourceFilePath = Path.Combine(_env.ContentRootPath, "wwwroot", "Files", "Customer_master_format.xlsx");
            }
            if (System.IO.File.Exists(sourceFilePath))
            {
                var directoryPath = Path.Combine(_appSettings.FilePath,_appSettings.CustomerMasterExcelFile,id.ToString());

                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                string destinationDirectory = directoryPath;
                // Get the file name from the source file path.
                fileName = Path.GetFileName(sourceFilePath);

                // Combine the destination directory and destination file name
                destinationFilePath = Path.Combine(destinationDirectory, fileName);
                
                // Copy the source file content to the destination file.
                System.IO.File.Copy(sourceFilePath, destinationFilePath, true);
            }
            else
            {
                Console.WriteLine($"Source file '{sourceFilePath}' does not exist.");
            }
            MasterCustomerVM result = new MasterCustomerVM();

            int CurrentUserId = 1;
            result = await _masterCustomerService.GetDataById(id, CurrentUserId);

            if (CustomerAprovalTypeValue == CustomerAprovalType.CustomerCreditApproval.ToString())
            {
                setCustomerMasterApprovalValues(result, destinationFilePath);
            }
            else if (CustomerAprovalTypeValue == CustomerAprovalType.CustomerMaster.ToString())
            {
                setCustomerMasterValues(result, destinationFilePath);
            }

            byte[] fileData = await _quotationHeaderService.GetFileByPath(destinationFilePath);
            var content = fileData;
            // Create an IFormFile instance from the byte array
            var file = new FormFile(new MemoryStream(content), 0, content.Length, "Data", fileName)
            {
                Headers = new HeaderDictionary(),
            };

            // Set content type based on file extension
            var provider = new FileExtensionContentTypeProvider();
            if (!provider.TryGetContentType(fileName, out var contentType))
            {
                contentType = "application/octet-stream";
            }

            file.ContentType = contentType;
            return file;
        }
        // Left out: UpdateApprovalStatus stands again, fuller, in MasterCustomerController.UpdateApprovalStatus.cs, which takes this
        // route (see the README).
#if CUSTOMER_APPROVAL_BY_STATE
        [HttpPost("UpdateApprovalStatus")]
        [ServiceFilter(typeof(TokenVerify))]
        public async Task<IActionResult> UpdateApprovalStatus(CustomerApprovalHistoryVM approvalHistoryVM)
        {
            ResponseHelper approvalHistoryResponse = new ResponseHelper();
            if (approvalHistoryVM == null)
            {
                _log4net.Info("Error Response:204 Data not found");
                return NoContent();
            }
            else
            {
                //updating data
                int currentUserId = (int)GetUserIdFromAccessToken();
                approvalHistoryVM.ActionById = currentUserId;
                if (approvalHistoryVM.IsFinalStatus == true)
                {

                    var message = await Task.FromResult(_masterCustomerService.UpdateApprovalStatus(approvalHistoryVM));
                    var masterCustomerResposeVM = await _masterCustomerService.GetDataById(approvalHistoryVM.CustomerId, currentUserId);
                    approvalHistoryResponse.Status = StatusCodes.Status200OK;
                    approvalHistoryResponse.Message = message;
                    approvalHistoryResponse.Data = masterCustomerResposeVM;
                    object priviousData = null;
                    object jsonUpdatedData = null;
                    if (approvalHistoryVM.ApprovalState == ((int)CustomerApprovalState.Approved).ToString())
                    {
                        _log4net.Info("Start Mail Sending TO created By");
                        if (approvalHistoryVM.ApprovalType == ((int)CustomerAprovalType.CustomerMaster).ToString())
                        {
                            priviousData = GetMasterCustomerManually(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.PriviousData = priviousData;
                            jsonUpdatedData = GetUpdatedCreditBureau(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.JsonUpdatedData = jsonUpdatedData;

                            masterCustomerResposeVM.QuotationTypeId = 39;
                            if (masterCustomerResposeVM != null)
                            {
                                if(masterCustomerResposeVM.CustomerCode != null)
                                {
                                    masterCustomerResposeVM.CustomerCode = "BRGLB" + masterCustomerResposeVM.CustomerCode;
                                }
                                var masterCustomerAttachment = await generateMasterCustomerAttachment(masterCustomerResposeVM.CustomerId, CustomerAprovalType.CustomerMaster.ToString());
                                masterCustomerResposeVM.CustomerAttachment = new List<IFormFile>();
                                masterCustomerResposeVM.CustomerAttachment.Add(masterCustomerAttachment);
                                var aprovalType = ((CustomerAprovalType)Convert.ToInt32(approvalHistoryVM.ApprovalType)).ToString() + " APPROVED";
                                _quotationHeaderService.SendMail(masterCustomerResposeVM.CustomerId, ((int)CustomerAprovalType.CustomerMaster).ToString(), GetUserIdFromAccessToken(), masterCustomerResposeVM.createdByEmail, false);
                                _log4net.Info("End Mail Sending TO created By");
                            }

                        }
                        else
                        {
                            priviousData = GetCreditAprovalManually(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.PriviousData = priviousData;
                            jsonUpdatedData = GetUpdatedCreditBureau(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.JsonUpdatedData = jsonUpdatedData;
                            var masterCustomerAttachment = await generateMasterCustomerAttachment(approvalHistoryVM.CustomerId, CustomerAprovalType.CustomerCreditApproval.ToString());
                            masterCustomerResposeVM.CustomerAttachment = new List<IFormFile>();
                            masterCustomerResposeVM.CustomerAttachment.Add(masterCustomerAttachment);
                            var aprovalType = ((CustomerAprovalType)Convert.ToInt32(approvalHistoryVM.ApprovalType)).ToString() + " APPROVED";
                            _quotationHeaderService.SendMail(approvalHistoryVM.CustomerId, ((int)CustomerAprovalType.CustomerCreditApproval).ToString(), GetUserIdFromAccessToken(), masterCustomerResposeVM.createdByEmail, false);
                            _log4net.Info("End Mail Sending TO created By");
                        }
                        _log4net.Info("End of Approve ");
                    }
                    else if (approvalHistoryVM.ApprovalState == ((int)CustomerApprovalState.Rejected).ToString())
                    {
                        _log4net.Info("Start Mail Sending TO created By");
                        approvalHistoryVM.PriviousData = priviousData;
                        approvalHistoryVM.JsonUpdatedData = jsonUpdatedData;
                        int CustomerId1 = approvalHistoryVM.CustomerId;
                        int aproval = Convert.ToInt32(approvalHistoryVM.ApprovalType);

                        var customerMasterEmployeeCreatedId = _CustomerContractInfoRepository.SingleOrDefault(o => o.CustomerId == CustomerId1 && o.CustomerContactType == ((int)CustomerContactType.CreatedBy).ToString())?.ContactName;
                        MasterEmployee employeeCreated = new MasterEmployee();
                        employeeCreated = _employeeRepository.SingleOrDefault(o => o.EmployeeId == Convert.ToInt32(customerMasterEmployeeCreatedId));
                        string createdEmail = employeeCreated?.EmailId;
                        string ccUserEmail = "";
                        if (approvalHistoryVM.ApprovalType == ((int)CustomerAprovalType.CustomerMaster).ToString())
                        {
                            priviousData = GetMasterCustomerManually(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.PriviousData = priviousData;
                            jsonUpdatedData = GetUpdatedCreditBureau(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.JsonUpdatedData = jsonUpdatedData;
                            if (masterCustomerResposeVM != null)
                            {
                                if (masterCustomerResposeVM.CustomerCode != null)
                                {
                                    masterCustomerResposeVM.CustomerCode = "BRGLB" + masterCustomerResposeVM.CustomerCode;
                                }
                                var masterCustomerAttachment = await generateMasterCustomerAttachment(masterCustomerResposeVM.CustomerId, CustomerAprovalType.CustomerMaster.ToString());
                                masterCustomerResposeVM.CustomerAttachment = new List<IFormFile>();
                                masterCustomerResposeVM.CustomerAttachment.Add(masterCustomerAttachment);
                                 var aprovalType = ((CustomerAprovalType)Convert.ToInt32(approvalHistoryVM.ApprovalType)).ToString() + " REJECTED";
                                _quotationHeaderService.SendMail(masterCustomerResposeVM.CustomerId, ((int)CustomerAprovalType.CustomerMaster).ToString(), GetUserIdFromAccessToken(), masterCustomerResposeVM.createdByEmail, true);
                            }
                    }
                    else
                        {
                            priviousData = GetCreditAprovalManually(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.PriviousData = priviousData;
                            jsonUpdatedData = GetUpdatedCreditBureau(approvalHistoryVM.CustomerId);
                            approvalHistoryVM.JsonUpdatedData = jsonUpdatedData;
                            var masterCustomerAttachment = await generateMasterCustomerAttachment(approvalHistoryVM.CustomerId, CustomerAprovalType.CustomerCreditApproval.ToString());
                            masterCustomerResposeVM.CustomerAttachment = new List<IFormFile>();
                            masterCustomerResposeVM.CustomerAttachment.Add(masterCustomerAttachment);
                            var aprovalType = ((CustomerAprovalType)Convert.ToInt32(approvalHistoryVM.ApprovalType)).ToString() + " REJECTED";
                            _quotationHeaderService.SendMail(masterCustomerResposeVM.CustomerId, ((int)CustomerAprovalType.CustomerCreditApproval).ToString(), GetUserIdFromAccessToken(), masterCustomerResposeVM.createdByEmail, true);
                        }
                    }

                    approvalHistoryResponse.Status = StatusCodes.Status200OK;
                    approvalHistoryResponse.Message = message;
                    approvalHistoryResponse.Data = masterCustomerResposeVM;
                    return Ok(approvalHistoryResponse);
                }
                else
                {
                    approvalHistoryResponse.StatusBool = true;
                    approvalHistoryResponse.Status = StatusCodes.Status400BadRequest;
                    approvalHistoryResponse.Message = "A request has been already raised.";
                    approvalHistoryResponse.Data = approvalHistoryVM;
                    return Ok(approvalHistoryResponse);
                }
            }
        }
#endif
    }
}
