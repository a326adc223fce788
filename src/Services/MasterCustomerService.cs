using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Services
{
    /// <summary>
    /// Customers go through two approvals, the customer (seeding) one and the payment terms one;
    /// each has its own status and waiting employee.
    /// </summary>
    public class MasterCustomerService : DocumentService<MasterCustomer, MasterCustomerAttachment, MasterCustomerVM, CreateMasterCustomerVM, EditMasterCustomerVM>, IMasterCustomerService
    {
        private readonly IRepository<MasterCustomerContactInformation> _contacts;
        private readonly IRepository<MasterCustomerApprovalHistory> _history;

        public MasterCustomerService(IUnitOfWork unitOfWork, IMapper mapper, IMailService mailService, IConfigureEmailTemplateService configureEmailTemplateService, IOptions<AppSettings> appSettings) : base(unitOfWork, mapper, appSettings, mailService, configureEmailTemplateService)
        {
            _contacts = unitOfWork.GetRepository<MasterCustomerContactInformation>();
            _history = unitOfWork.GetRepository<MasterCustomerApprovalHistory>();
        }

        /// <summary>
        /// Read loads contacts and attachments with each customer.
        /// </summary>
        protected override IQueryable<MasterCustomer> Read() => _repository.Query().Include(x => x.CustomerContactInformation).Include(x => x.Attachments);

        private IQueryable<MasterCustomer> Owned(bool isEmployeerWise, bool employeeBranchOnly, int? userId)
        {
            var query = Read().Where(x => !x.IsDelete);
            // Without a user, or with neither flag set, every undeleted customer is returned.
            if (userId == null || !(isEmployeerWise || employeeBranchOnly))
            {
                return query;
            }
            int? employeeId = EmployeeOfUser(userId);
            // The employeeId check keeps a user without an employee row from matching customers
            // that wait on nobody.
            var mine = query.Where(x => x.CreatedBy == userId || (employeeId != null && (x.WaitingEmployeeId == employeeId || x.PaymentTypeWaitingEmployeeId == employeeId)));
            var branches = mine.Select(x => x.MasterBranchId);
            // Branch-only wins over employee-wise: it returns every customer in any branch where
            // at least one of the user's own customers sits.
            return employeeBranchOnly ? query.Where(x => branches.Contains(x.MasterBranchId)) : mine;
        }

        private IQueryable<MasterCustomer> Filter(ViewCustomerByFilterVM f, int? userId)
        {
            // Always employee-wise, whatever the caller wants; an empty text or null id leaves its
            // criterion out. Name and SAP number match as case-insensitive substrings, and the
            // seeding values match exactly.
            return Owned(true, false, userId).Where(x => (string.IsNullOrEmpty(f.Name) || x.Name.ToLower().Contains(f.Name.ToLower()))
                && (string.IsNullOrEmpty(f.SAPNo) || x.SAPNo.ToLower().Contains(f.SAPNo.ToLower()))
                && (f.MasterSalesOfficeId == null || x.MasterSalesOfficeId == f.MasterSalesOfficeId)
                && (f.MasterBranchId == null || x.MasterBranchId == f.MasterBranchId)
                && (string.IsNullOrEmpty(f.SeedingCustomerTypeValue) || x.SeedingCustomerTypeValue == f.SeedingCustomerTypeValue)
                && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue));
        }

        public List<ViewMasterCustomerVM> GetAllData(bool isEmployeerWise, bool employeeBranchOnly, int? userId = null)
        {
            return List<ViewMasterCustomerVM>(Owned(isEmployeerWise, employeeBranchOnly, userId));
        }

        public Task<PaginationResult<ViewMasterCustomerVM>> GetAllDataByPagination(bool isEmployeerWise, bool employeeBranchOnly, int pageNumber, int pageSize, int? userId = null)
        {
            return Task.FromResult(Page<ViewMasterCustomerVM>(Owned(isEmployeerWise, employeeBranchOnly, userId), pageNumber, pageSize));
        }

        public Task<List<ViewMasterCustomerVM>> GetByFilter(ViewCustomerByFilterVM filter, int? userId = null)
        {
            return Task.FromResult(List<ViewMasterCustomerVM>(Filter(filter, userId)));
        }

        public Task<PaginationResult<ViewMasterCustomerVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewCustomerByFilterVM filter, int? userId = null)
        {
            return Task.FromResult(Page<ViewMasterCustomerVM>(Filter(filter, userId), pageNumber, pageSize));
        }

        public Task<List<ViewMasterCustomerVM>> GetPendingApproval(string customerAprovalTypeValue, int? userId = null)
        {
            // A type that doesn't parse counts as the customer approval.
            bool payment = PaymentApproval(customerAprovalTypeValue);
            int? employeeId = EmployeeOfUser(userId);
            var query = Read().Where(x => !x.IsDelete && (payment ? x.PaymentApprovalStatusValue == Waiting : x.SeedingApprovalStatusValue == Waiting));
            // Without a user, every waiting customer counts; with one, only those waiting on the
            // user's employee count, and none if the user has no employee.
            if (userId != null)
            {
                query = query.Where(x => employeeId != null && (payment ? x.PaymentTypeWaitingEmployeeId : x.WaitingEmployeeId) == employeeId);
            }
            return Task.FromResult(List<ViewMasterCustomerVM>(query));
        }

        public List<SelectionDataVM> GetDataForDDSelection() => _repository.Query().Selection();

        public List<SelectionDataVM> GetDataBySalesOfficeId(int salesOfficeId) => _repository.Query().Where(x => x.MasterSalesOfficeId == salesOfficeId).Selection();

        public Task<List<ViewAttachmentVM>> GetAttachment(int masterCustomerId)
        {
            return Task.FromResult(_mapper.Map<List<ViewAttachmentVM>>(_attachments.FindAll(x => x.MasterCustomerId == masterCustomerId)));
        }

        public override async Task<MasterCustomerVM> GetDataById(int id, int? editedBy = null)
        {
            MasterCustomerVM vm = await base.GetDataById(id, editedBy);
            // Names are filled in only for a customer that was found.
            if (vm != null)
            {
                Describe(vm);
            }
            return vm;
        }

        /// <summary>Gives the customer the names (and SAP codes) of what it points at, its creator's name and its approval history.</summary>
        private void Describe(MasterCustomerVM vm)
        {
            vm.MasterCountry = Of<MasterCountry>(vm.MasterCountryId)?.Name;
            var state = Of<MasterState>(vm.MasterStateId);
            (vm.MasterState, vm.MasterStateSapCode) = (state?.Name, state?.SapCode);
            vm.MasterDistrict = Of<MasterDistrict>(vm.MasterDistrictId)?.Name;
            vm.MasterCity = Of<MasterCity>(vm.MasterCityId)?.Name;
            var branch = Of<MasterBranch>(vm.MasterBranchId);
            // The region is taken from the branch, not from the customer.
            vm.MasterRegionName = Of<MasterRegion>(branch?.MasterRegionId)?.Name;
            var office = Of<MasterSalesOffice>(vm.MasterSalesOfficeId);
            // Sales offices are grouped by their branch.
            (vm.MasterSalesOffice, vm.MasterSalesOfficeSapCode, vm.MasterSalesOfficeOAEmail, vm.MasterSalesOfficeGroup) = (office?.Name, office?.SapCode, office?.Email, branch?.Name);
            var industry = Of<MasterIndustryType>(vm.MasterIndustryTypeId);
            (vm.MasterIndustryType, vm.MasterIndustrySapCode) = (industry?.Type, industry?.SapCode);
            // The category is matched by its code, not by an id.
            vm.SeedingCustomerCategory = _unitOfWork.GetRepository<SeedingCustomerCategory>().Find(x => x.Code == vm.SeedingCustomerCategoryValue)?.Value;
            var paymentTerm = Of<MasterPaymentTerm>(vm.MasterPaymentTermId);
            (vm.MasterPaymentTerm, vm.MasterPaymentTermSapCode) = (paymentTerm?.Term, paymentTerm?.Code);
            vm.MasterTaxClass = Of<MasterTaxClass>(vm.MasterTaxClassId)?.Name;
            vm.MasterContainerNumber = Of<MasterContainerNumber>(vm.MasterContainerNumberId)?.Number;
            var plant = Of<MasterPlant>(vm.MasterDispatchPlantId);
            (vm.DispatchPlant, vm.DispatchPlantSapCode) = (plant?.Name, plant?.SapCode);
            var freight = Of<MasterFreightTerm>(vm.MasterFrieghtTermId);
            (vm.MasterFrieghtTerm, vm.MasterFrieghtSapCode) = (freight?.Term, freight?.SapCode);
            var delivery = Of<MasterDeliveryTerm>(vm.MasterDeliveryTermId);
            (vm.MasterDeliveryTerm, vm.MasterDeliverySapCode) = (delivery?.Term, delivery?.SapCode);
            var transporter = Of<MasterTransporterTerm>(vm.MasterTransporterTermId);
            (vm.MasterTransporterTerm, vm.MasterTransporterSapCode) = (transporter?.Term, transporter?.SapCode);
            vm.MasterGstTerm = Of<MasterGSTTerm>(vm.MasterGstTermId)?.Term;
            // The creator's employee name where one exists, else the user name.
            vm.CreatedByName = _employees.Find(x => x.UserId == vm.CreatedById)?.Name ?? Of<User>(vm.CreatedById)?.UserName;
            // History runs oldest first by Id; FromEmployee falls back to the user who wrote the
            // row, and dates become text to the second.
            vm.ApprovalHistory = _history.FindAll(x => x.MasterCustomerId == vm.CustomerId).OrderBy(x => x.Id).Select(x => new ViewApprovalHistoryVM
            {
                SeedingApprovalEventValue = x.SeedingApprovalEventValue,
                SeedingApprovalStatusValue = x.SeedingApprovalStatusValue,
                CustomerAprovalTypeValue = x.CustomerAprovalTypeValue,
                FromEmployee = Of<MasterEmployee>(x.FromEmployeeId)?.Name ?? Of<User>(x.CreatedBy)?.UserName,
                ToEmployee = Of<MasterEmployee>(x.ToEmployeeId)?.Name,
                Remarks = x.Remarks,
                CreatedDate = x.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss")
            }).ToList();
        }

        /// <summary>
        /// Each approval waits for the employee that it names, else for the creator's customer (or payment terms)
        /// approver of the employee master.
        /// </summary>
        private void Wait(MasterCustomer customer)
        {
            // A creator without an employee row gives no default approvers.
            MasterEmployee creator = Employee(EmployeeOfUser(customer.CreatedBy));
            // ??= keeps an approver already named on the customer; only empty ones take the
            // master's.
            customer.WaitingEmployeeId ??= creator?.CustomerApprovalUserId;
            customer.PaymentTypeWaitingEmployeeId ??= creator?.PaymentTypeApprovalUserId;
            // No approver means no status, which keeps the customer out of every Waiting query in
            // this class.
            customer.SeedingApprovalStatusValue = customer.WaitingEmployeeId == null ? null : Waiting;
            customer.PaymentApprovalStatusValue = customer.PaymentTypeWaitingEmployeeId == null ? null : Waiting;
        }

        public async Task<MasterCustomerVM> Add(MasterCustomerVM customerVM, string creditBureauJson)
        {
            MasterCustomer customer = _mapper.Map<MasterCustomer>(customerVM);
            customer.CreditBureauJson = creditBureauJson;
            customer.IsActive = true;
            customer.CreatedBy = customerVM.CreatedById;
            customer.CreatedDate = DateTime.Now;
            // Attachments share the customer's creation time.
            customer.Attachments?.ForEach(x => x.CreatedDate = customer.CreatedDate);
            // Must follow CreatedBy, since Wait reads the creator's approvers.
            Wait(customer);
            _repository.Create(customer);
            await _unitOfWork.SaveAsync();
            return _mapper.Map<MasterCustomerVM>(customer);
        }

        public Task<ViewMasterCustomerVM> Create(CreateMasterCustomerVM createVM, List<CustomerContactInformationVM> contacts, List<CustomerAttachmentVM> attachments, int? userId)
        {
            MasterCustomer customer = _mapper.Map<MasterCustomer>(createVM);
            customer.CustomerContactInformation = _mapper.Map<List<MasterCustomerContactInformation>>(contacts);
            customer.Attachments = _mapper.Map<List<MasterCustomerAttachment>>(attachments);
            customer.CreatedBy = userId;
            customer.CreatedDate = DateTime.Now;
            Wait(customer);
            // Only staged; unlike Add, no save happens here.
            _repository.Create(customer);
            return Task.FromResult(_mapper.Map<ViewMasterCustomerVM>(customer));
        }

        public async Task Modify(EditMasterCustomerVM editVM, List<CustomerContactInformationVM> contacts, List<CustomerAttachmentVM> attachments, int? userId)
        {
            await Change(editVM.Id, customer =>
            {
                _mapper.Map(editVM, customer);
                customer.ModifiedBy = userId;
                customer.ModifiedDate = DateTime.Now;
                customer.EditingBy = null;
            });
            // Contacts and attachments are only added; existing ones are not updated or removed
            // here.
            _mapper.Map<List<MasterCustomerContactInformation>>(contacts).ForEach(x => { x.MasterCustomerId = editVM.Id; _contacts.Create(x); });
            _mapper.Map<List<MasterCustomerAttachment>>(attachments).ForEach(x => { x.MasterCustomerId = editVM.Id; _attachments.Create(x); });
            // One save covers the new contacts and attachments.
            await _unitOfWork.SaveAsync();
        }

        /// <summary>Payment (or CustomerCreditApproval) names the payment terms' approval, by name or number.</summary>
        private static bool PaymentApproval(string customerAprovalTypeValue)
        {
            // Enum.TryParse is case-sensitive here and also takes numbers; null or any other value
            // means the customer approval.
            return Enum.TryParse(customerAprovalTypeValue, out CustomerAprovalType type) && (type == CustomerAprovalType.Payment || type == CustomerAprovalType.CustomerCreditApproval);
        }

        public Task<ApprovalResponseVM> UpdateApprovalStatus(ApprovalHistoryVM approvalHistoryVM, int userId)
        {
            return Approve(approvalHistoryVM.MasterCustomerId, PaymentApproval(approvalHistoryVM.CustomerAprovalTypeValue), approvalHistoryVM.SeedingApprovalEventValue, userId, approvalHistoryVM.Remarks, approvalHistoryVM.NextEmployeeId);
        }

        public Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue)
        {
            MasterCustomer customer = _repository.GetById(id);
            int? employeeId = EmployeeOfUser(userId);
            // The customer approval goes first: payment is acted on only where the customer
            // approval isn't waiting on this user's employee (or on anyone, if the user has none)
            // and payment is waiting.
            bool customerWaits = customer?.SeedingApprovalStatusValue == Waiting && (employeeId == null || customer.WaitingEmployeeId == employeeId);
            return Approve(id, !customerWaits && customer?.PaymentApprovalStatusValue == Waiting, seedingApprovalEventValue, userId, null, null);
        }

        /// <summary>
        /// One step of the customer master's or the payment terms' approval through the shared flow, with a
        /// history row; an approval records the approver as the one who approved the customer last.
        /// </summary>
        private async Task<ApprovalResponseVM> Approve(int id, bool payment, string seedingApprovalEventValue, int? userId, string remarks, int? nextEmployeeId)
        {
            MasterCustomer customer = _repository.GetById(id);
            if (customer == null)
            {
                return new ApprovalResponseVM { Message = StatusMessages.NotFound };
            }
            int? employeeId = EmployeeOfUser(userId);
            var step = payment ? new ApprovalStep { Status = customer.PaymentApprovalStatusValue, WaitingEmployeeId = customer.PaymentTypeWaitingEmployeeId }
                : new ApprovalStep { Status = customer.SeedingApprovalStatusValue, WaitingEmployeeId = customer.WaitingEmployeeId };
            // The customer changes only through step, and only when the event completes.
            ApprovalResponseVM result = ApprovalFlow.Apply(step, seedingApprovalEventValue, EmployeeOfUser(customer.CreatedBy), nextEmployeeId);
            if (result.IsEventCompleted)
            {
                if (payment)
                {
                    (customer.PaymentApprovalStatusValue, customer.PaymentTypeWaitingEmployeeId) = (step.Status, step.WaitingEmployeeId);
                }
                else
                {
                    (customer.SeedingApprovalStatusValue, customer.WaitingEmployeeId) = (step.Status, step.WaitingEmployeeId);
                }
                // The approver is recorded both on the final approval and on passing to a next
                // employee.
                if (step.Status == ApprovalStatus.Approved.ToString() || step.Status == Waiting)
                {
                    customer.ApprovedById = employeeId;
                }
                _repository.Update(customer);
                var row = new MasterCustomerApprovalHistory
                {
                    MasterCustomerId = id, CustomerAprovalTypeValue = (payment ? CustomerAprovalType.Payment : CustomerAprovalType.Customer).ToString(), CreatedBy = userId
                };
                _history.Create(HistoryRow(row, seedingApprovalEventValue, step.Status, employeeId, result, remarks));
                // One save writes the customer and its history row together.
                await _unitOfWork.SaveAsync();
            }
            // Filled whether or not the event completed, with the ids as they now stand.
            result.DocumentNumber = customer.CustomerCode;
            result.CustomerName = customer.Name;
            result.WaitingEmployeeId = customer.WaitingEmployeeId;
            result.PaymentTypeWaitingEmployeeId = customer.PaymentTypeWaitingEmployeeId;
            return result;
        }

        public void SendMail(int customerId, string customerAprovalTypeValue, int? userId, string createdByEmail, string message = null)
        {
            MasterCustomer customer = _repository.GetById(customerId);
            bool payment = PaymentApproval(customerAprovalTypeValue);
            string template = payment ? "PaymentCustomerCreate" : "CustomerCreate";
            // No mail goes for an unknown customer or an inactive template; the template check
            // blocks until it ends.
            if (customer == null || !_configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleCustomerText, template).Result)
            {
                return;
            }
            // The receiver is whoever now waits on the chosen approval.
            MasterEmployee receiver = Of<MasterEmployee>(payment ? customer.PaymentTypeWaitingEmployeeId : customer.WaitingEmployeeId);
            var body = new MailRequestBody
            {
                ModuleId = (int)Module.MasterCustomer,
                EmailTEmplateName = template,
                UserId = userId,
                DocNo = customer.CustomerCode,
                ReceiverName = receiver?.Name,
                LoggedInUser = _employees.Find(x => x.UserId == userId)?.Name,
                Message = message,
                ServerPath = _appSettings.ServerPath,
                CustomerName = customer.Name
            };
            var mail = new MailRequest
            {
                ToEmail = string.Join(",", new[] { receiver?.Email, createdByEmail }.Where(x => !string.IsNullOrEmpty(x))),
                Attachments = new List<IFormFile>()
            };
            // The customer form that the controller filled for this customer goes with it.
            string form = Path.Combine(_appSettings.FilePath, _appSettings.CustomerMasterExcelFile, customerId.ToString(), payment ? "Customer_Credit_Approval_Form.xlsx" : "Customer_master_format.xlsx");
            // Without the form file, the mail goes with no attachment.
            if (File.Exists(form))
            {
                byte[] content = File.ReadAllBytes(form);
                // The whole file is read into memory and sent as an xlsx sheet.
                mail.Attachments.Add(new FormFile(new MemoryStream(content), 0, content.Length, "Data", Path.GetFileName(form)) { Headers = new HeaderDictionary(), ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" });
            }
            // Blocks the calling thread until the mail task ends.
            Mail(mail, body).GetAwaiter().GetResult();
        }

        public MasterCustomer FindByCustomerById(int id)
        {
            // Deleted customers are not found.
            return _repository.Find(x => x.Id == id && !x.IsDelete);
        }

        public CustomerValidationVM FindByCustomerValidation(CreateMasterCustomerVM customerVM)
        {
            // A blank name fails first. A duplicate is another undeleted customer with the same
            // name, sales office, billing and shipping address; the Id check keeps a customer from
            // matching itself on edit.
            string error = string.IsNullOrWhiteSpace(customerVM.Name) ? "Name is required."
                : _repository.Query().Any(x => x.Id != customerVM.Id && !x.IsDelete && x.Name == customerVM.Name && x.MasterSalesOfficeId == customerVM.MasterSalesOfficeId
                    && x.BillingAddress == customerVM.BillingAddress && x.ShippingAddress == customerVM.ShippingAddress) ? "Data already exist" : null;
            return new CustomerValidationVM { IsValidSave = error == null, Errors = error };
        }

        public MasterCustomerContactInformation FindCustomerContactBeforUpdateValidation(int masterCustomerId, CustomerContactInformationVM contact)
        {
            // Another contact of the same customer with the same name and email; null where none
            // exists.
            return _contacts.Find(x => x.MasterCustomerId == masterCustomerId && x.Id != contact.Id && x.Name == contact.Name && x.Email == contact.Email);
        }

        public void UpdateCustomerContactInformations(int masterCustomerId, List<CustomerContactInformationVM> contacts)
        {
            foreach (var contact in _mapper.Map<List<MasterCustomerContactInformation>>(contacts))
            {
                contact.MasterCustomerId = masterCustomerId;
                // A created date from the view model is kept; only a missing one becomes now.
                contact.CreatedDate ??= DateTime.Now;
                // Id 0 means a new contact; any other Id updates that row.
                if (contact.Id == 0)
                {
                    _contacts.Create(contact);
                }
                else
                {
                    _contacts.Update(contact);
                }
            }
            // One save covers all contacts, blocking until it ends.
            _unitOfWork.SaveAsync().GetAwaiter().GetResult();
        }

        public ServiceResultVM CreateCustomer(CreateMasterCustomerVM customerVM)
        {
            // A positive Id edits that row; zero or less starts a new customer with its creator
            // and time.
            MasterCustomer customer = customerVM.Id > 0 ? _repository.GetById(customerVM.Id) : new MasterCustomer { CreatedBy = customerVM.CreatedById, CreatedDate = DateTime.Now };
            if (customer == null)
            {
                return new ServiceResultVM { Error = StatusMessages.NotFound };
            }
            _mapper.Map(customerVM, customer);
            if (customer.Id == 0)
            {
                // Default approvers are set only for a new customer; an edit keeps its approval
                // state.
                Wait(customer);
                _repository.Create(customer);
            }
            else
            {
                customer.ModifiedBy = customerVM.UpdatedById;
                customer.ModifiedDate = DateTime.Now;
                _repository.Update(customer);
            }
            _unitOfWork.SaveAsync().GetAwaiter().GetResult();
            return new ServiceResultVM { Success = true };
        }

        public ResponseHelper<ApprovalResponseVM> FindCustomerApprovalRequiredEmployee(string useAddress)
        {
            // Picks the latest (highest Id) waiting customer with this billing or shipping
            // address; NoData where none matches or its WaitingEmployeeId is null.
            int? waiting = _repository.Query().Where(x => !x.IsDelete && x.SeedingApprovalStatusValue == Waiting && (x.BillingAddress == useAddress || x.ShippingAddress == useAddress))
                .OrderByDescending(x => x.Id).Select(x => x.WaitingEmployeeId).FirstOrDefault();
            return new ResponseHelper<ApprovalResponseVM>(waiting == null ? EnumList.ApiResponseEnum.NoData : EnumList.ApiResponseEnum.Success)
            {
                Data = waiting == null ? null : new[] { new ApprovalResponseVM { WaitingEmployeeId = waiting } }
            };
        }

        public ServiceResultVM UpdateCustomerAttachment(List<CustomerAttachmentVM> attachments, int masterCustomerId, int? userId, string moduleName)
        {
            // CreateDirectory does nothing where the folder already exists.
            Directory.CreateDirectory(Path.Combine(_appSettings.FilePath, moduleName));
            // Entries without a file are skipped.
            foreach (var item in attachments.Where(x => x.Attachment != null))
            {
                // GetFileName drops any folder part the client sent.
                string fileName = Path.GetFileName(item.Attachment.FileName);
                // A 32-hex-digit GUID prefix keeps same-named uploads apart: a.pdf is stored as
                // <guid>_a.pdf.
                string storedFileName = Guid.NewGuid().ToString("N") + "_" + fileName;
                using (var stream = new FileStream(Path.Combine(_appSettings.FilePath, moduleName, storedFileName), FileMode.Create))
                {
                    item.Attachment.CopyTo(stream);
                }
                // Id 0 makes a new row; FileName keeps the upload's name, and FilePath the stored
                // name under the module folder.
                var attachment = _mapper.Map<MasterCustomerAttachment>(item);
                (attachment.Id, attachment.MasterCustomerId, attachment.FileName, attachment.FilePath) = (0, masterCustomerId, fileName, Path.Combine(moduleName, storedFileName));
                (attachment.CreatedBy, attachment.CreatedDate) = (userId, DateTime.Now);
                _attachments.Create(attachment);
            }
            _unitOfWork.SaveAsync().GetAwaiter().GetResult();
            return new ServiceResultVM { Success = true };
        }

        public void SendCustomerEmail(CustomerEmailInforesmation emailInformation)
        {
            MasterCustomer customer = _repository.GetById(emailInformation.masterCustomerId);
            // Each approval that waits gets its own mail, so both may go; an unknown customer gets
            // none.
            if (customer?.SeedingApprovalStatusValue == Waiting)
            {
                SendMail(customer.Id, CustomerAprovalType.Customer.ToString(), emailInformation.employeeId, null, emailInformation.note);
            }
            if (customer?.PaymentApprovalStatusValue == Waiting)
            {
                SendMail(customer.Id, CustomerAprovalType.Payment.ToString(), emailInformation.employeeId, null, emailInformation.note);
            }
        }
    }
}
