using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Helpers;
using static PeldaTec.PeldaTec.WebApi.Helpers.EnumList;

namespace PeldaTec.Services
{
    /// <summary>
    /// FOC documents with their lines, attachments and approval history. An FOC waits for the FOC approver of its
    /// creator (MasterEmployee.FOCApprovalUserId); an approval sends it on to the FOC approver of the employee it
    /// waited for, and where that one has none, it is approved.
    /// </summary>
    public class FOCService : DocumentService<FOCHeader, FOCAttachment, FOCHeaderVM, CreateFOCHeaderVM, EditFOCHeaderVM>, IFOCService
    {
        private readonly IRepository<FOCDetail> _details;
        private readonly IRepository<FOCApprovalHistory> _history;

        public FOCService(IUnitOfWork unitOfWork, IMapper mapper, IMailService mailService, IConfigureEmailTemplateService configureEmailTemplateService, IOptions<AppSettings> appSettings) : base(unitOfWork, mapper, appSettings, mailService, configureEmailTemplateService)
        {
            _details = unitOfWork.GetRepository<FOCDetail>();
            _history = unitOfWork.GetRepository<FOCApprovalHistory>();
        }

        /// <summary>
        /// Every header read carries its lookups, awaited employee and attachments.
        /// </summary>
        protected override IQueryable<FOCHeader> Read() => _repository.Query().Include(x => x.MasterCustomer).Include(x => x.MasterFOCReason)
            .Include(x => x.MasterWarrantyType).Include(x => x.MasterSEWFOCSupply).Include(x => x.WaitingEmployee).Include(x => x.Attachments);

        private IQueryable<FOCHeader> Filter(ViewFOCByFilterVM f, int? userId)
        {
            // Empty filter fields match everything. DocumentNo matches as a substring.
            return Owned(userId).Where(x => (string.IsNullOrEmpty(f.DocumentNo) || x.DocumentNo.Contains(f.DocumentNo))
                && (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId)
                && (f.MasterFOCReasonId == null || x.MasterFOCReasonId == f.MasterFOCReasonId)
                && (string.IsNullOrEmpty(f.SeedingOEFTypeValue) || x.SeedingOEFTypeValue == f.SeedingOEFTypeValue)
                && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue));
        }

        public Task<List<FOCHeaderVM>> GetAllData(int? userId = null) => Task.FromResult(List<FOCHeaderVM>(Owned(userId)));

        public override Task<PaginationResult<FOCHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null) => Task.FromResult(Page<FOCHeaderVM>(Owned(userId), pageNumber, pageSize));

        public Task<List<FOCHeaderVM>> GetByFilter(ViewFOCByFilterVM filter, int? userId = null) => Task.FromResult(List<FOCHeaderVM>(Filter(filter, userId)));

        public Task<PaginationResult<FOCHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewFOCByFilterVM filter, int? userId = null) => Task.FromResult(Page<FOCHeaderVM>(Filter(filter, userId), pageNumber, pageSize));

        public Task<List<FOCHeaderVM>> GetPendingApprovalData(int? userId = null) => Task.FromResult(List<FOCHeaderVM>(Inbox(userId)));

        public Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId = null)
        {
            // Pending age counts from WaitingFromDate, which Submit and each approval step set.
            return Task.FromResult(Notifications(Read(), employeeId, x => x.WaitingFromDate.Value));
        }

        public new async Task<FOCHeaderByIdVM> GetDataById(int id, int? editedBy = null)
        {
            // A missing or deleted FOC maps to null and returns null.
            FOCHeaderByIdVM vm = _mapper.Map<FOCHeaderByIdVM>(Read().Include(x => x.Details).FirstOrDefault(x => x.Id == id && !x.IsDelete));
            if (vm == null)
            {
                return null;
            }
            if (editedBy != null)
            {
                // Marks who is editing: stored through Change, and set on the answer too.
                await Change(id, record => record.EditingBy = editedBy);
                vm.EditingBy = editedBy;
            }
            // Each history row is named by the user name of whoever created it.
            vm.ApprovalHistory = History(_history.FindAll(x => x.FOCHeaderId == id), x => Of<User>(x.CreatedBy)?.UserName);
            return vm;
        }

        public Task<List<FOCAttachmentVM>> GetAttachment(int headerId)
        {
            return Task.FromResult(_mapper.Map<List<FOCAttachmentVM>>(_attachments.FindAll(x => x.FOCHeaderId == headerId)));
        }

        public Task<bool> DeleteAttachmentById(int id) => DeleteAttachment(id);

        /// <summary>The OEF types; department-wise, those that the name of the user's department names.</summary>
        public Task<List<SeedingCommonDataVM>> GetOEFType(bool isDepartmentWise, int? userId)
        {
            // The user's department name. Department-wise, a type is kept where its Value appears
            // in that name, ignoring case.
            string department = _employees.Query().Where(x => x.UserId == userId).Select(x => x.MasterDepartment.Name).FirstOrDefault() ?? string.Empty;
            // ToList first, so the case-insensitive Contains runs in memory.
            return Task.FromResult(_unitOfWork.GetRepository<SeedingOEFType>().Query().OrderBy(x => x.Id).ToList()
                .Where(x => !isDepartmentWise || department.Contains(x.Value, StringComparison.OrdinalIgnoreCase))
                .Select(x => new SeedingCommonDataVM { Id = x.Id, Code = x.Code, Value = x.Value }).ToList());
        }

        /// <summary>Sends the FOC to its creator's FOC approver, where the creator has one.</summary>
        private void Submit(FOCHeader header)
        {
            // The approver is found through the employee of the creating user.
            header.WaitingEmployeeId = _employees.Find(x => x.UserId == header.CreatedBy)?.FOCApprovalUserId;
            // With no approver the status stays null and the FOC waits for nobody.
            header.SeedingApprovalStatusValue = header.WaitingEmployeeId == null ? null : Waiting;
            // Set even without an approver. Pending notifications read it.
            header.WaitingFromDate = DateTime.Now;
        }

        /// <summary>Adds and saves the FOC, waiting for its creator's FOC approver, then mails the approver while FOCCreate is active.</summary>
        public async Task<FOCHeaderVM> Create(CreateFOCHeaderVM createVM, int? userId, List<FOCAttachmentVM> attachments, string documentNo)
        {
            FOCHeader header = _mapper.Map<FOCHeader>(createVM);
            header.Attachments = _mapper.Map<List<FOCAttachment>>(attachments);
            (header.DocumentNo, header.IsActive, header.CreatedBy, header.CreatedDate) = (documentNo, true, userId, DateTime.Now);
            // Called before Create, so the status and approver are saved with the new FOC.
            Submit(header);
            _repository.Create(header);
            await Save();
            // Mail only after the save, and only while the FOCCreate template is active.
            if (await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleFOCText, "FOCCreate"))
            {
                // Null where no approver was found; the receiver's name and address are then null.
                MasterEmployee receiver = Of<MasterEmployee>(header.WaitingEmployeeId);
                var body = new MailRequestBody
                {
                    ModuleId = (int)ModuleEnum.FOC, EmailTEmplateName = "FOCCreate", UserId = userId, DocNo = documentNo, ReceiverName = receiver?.Name,
                    LoggedInUser = _employees.Find(x => x.UserId == userId)?.Name, ServerPath = _appSettings.ServerPath
                };
                await Mail(new MailRequest { ToEmail = receiver?.Email }, body);
            }
            return _mapper.Map<FOCHeaderVM>(header);
        }

        /// <summary>Edits the FOC, its lines and new attachments; an FOC that was sent back goes to its creator's FOC approver again.</summary>
        public async Task<ApprovalResponseVM> Modify(EditFOCHeaderVM editVM, int? userId, List<FOCAttachmentVM> attachments)
        {
            // Lines whose Id is absent from the edited list are deleted in the database at once,
            // apart from the header change.
            if (editVM.Details != null)
            {
                var kept = editVM.Details.Select(x => x.Id).ToList();
                await _details.Query().Where(x => x.FOCHeaderId == editVM.Id && !kept.Contains(x.Id)).ExecuteDeleteAsync();
            }
            FOCHeader header = null;
            await Change(editVM.Id, record =>
            {
                _mapper.Map(editVM, record);
                // The attachments are set to those uploaded with this edit.
                record.Attachments = _mapper.Map<List<FOCAttachment>>(attachments);
                (record.ModifiedBy, record.ModifiedDate, record.EditingBy) = (userId, DateTime.Now, null);
                // A sent-back FOC restarts with its creator's approver and a fresh
                // WaitingFromDate.
                if (record.SeedingApprovalStatusValue == ApprovalStatus.SendBack.ToString())
                {
                    Submit(record);
                }
                header = record;
            });
            // The awaited employee and the creator go back for the caller's mails.
            return new ApprovalResponseVM { DocumentNumber = header.DocumentNo, WaitingEmployeeId = header.WaitingEmployeeId, DocumentCreatorId = EmployeeOfUser(header.CreatedBy) };
        }

        public Task<ApprovalResponseVM> UpdateApprovalStatus(FOCApprovalHistoryVM approvalHistoryVM, int userId)
        {
            return Approve(approvalHistoryVM.FOCHeaderId, approvalHistoryVM.SeedingApprovalEventValue, userId, approvalHistoryVM.Remarks);
        }

        public Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks)
        {
            return Approve(id, seedingApprovalEventValue, userId, remarks);
        }

        /// <summary>
        /// One step of the FOC's approval through the shared flow (ToApprove approves, ToReject rejects), with a
        /// history row.
        /// </summary>
        private async Task<ApprovalResponseVM> Approve(int id, string seedingApprovalEventValue, int userId, string remarks)
        {
            FOCHeader header = _repository.GetById(id);
            if (header == null)
            {
                return new ApprovalResponseVM { Message = StatusMessages.NotFound };
            }
            var step = new ApprovalStep { Status = header.SeedingApprovalStatusValue, WaitingEmployeeId = header.WaitingEmployeeId };
            // ToApprove and ToReject become the flow's Approval and Rejection; any other event
            // passes unchanged.
            string done = seedingApprovalEventValue == ApprovalEvent.ToApprove.ToString() ? ApprovalEvent.Approval.ToString()
                : seedingApprovalEventValue == ApprovalEvent.ToReject.ToString() ? ApprovalEvent.Rejection.ToString() : seedingApprovalEventValue;
            // The flow gets the creator's employee and the approver of the employee the FOC waited
            // for, which is null at the last step.
            ApprovalResponseVM result = ApprovalFlow.Apply(step, done, EmployeeOfUser(header.CreatedBy), Of<MasterEmployee>(header.WaitingEmployeeId)?.FOCApprovalUserId);
            // The answer keeps the caller's event name, not the mapped one.
            result.SeedingApprovalEventValue = seedingApprovalEventValue;
            if (result.IsEventCompleted)
            {
                (header.SeedingApprovalStatusValue, header.WaitingEmployeeId, header.WaitingFromDate) = (step.Status, step.WaitingEmployeeId, DateTime.Now);
                _repository.Update(header);
                _history.Create(HistoryRow(new FOCApprovalHistory { FOCHeaderId = id, CreatedBy = userId }, seedingApprovalEventValue, step.Status, EmployeeOfUser(userId), result, remarks));
                await _unitOfWork.SaveAsync();
            }
            // Set even when the event did not complete.
            result.DocumentNumber = header.DocumentNo;
            return result;
        }

        /// <summary>
        /// Only marks the FOC as converted; no order number is kept.
        /// </summary>
        public Task ConvertToFlow(int id) => Change(id, x => x.IsConvertedToFlow = true);
    }
}
