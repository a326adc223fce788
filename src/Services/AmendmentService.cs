using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.PeldaTec.WebApi.Helpers;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Services
{
    /// <summary>
    /// Amendment documents with details, attachments and an approval history. The approver gets a
    /// mail when an approval event leaves the document waiting.
    /// </summary>
    public class AmendmentService : DocumentService<AmendmentHeader, AmendmentAttachment, ViewAmendmentHeaderByIdVM, CreateAmendmentHeaderVM, EditAmendmentHeaderVM>, IAmendmentService
    {
        private readonly IRepository<AmendmentDetail> _details;
        private readonly IRepository<AmendmentApprovalHistory> _history;

        public AmendmentService(IUnitOfWork unitOfWork, IMapper mapper, IMailService mailService, IConfigureEmailTemplateService configureEmailTemplateService, IOptions<AppSettings> appSettings) : base(unitOfWork, mapper, appSettings, mailService, configureEmailTemplateService)
        {
            _details = unitOfWork.GetRepository<AmendmentDetail>();
            _history = unitOfWork.GetRepository<AmendmentApprovalHistory>();
        }

        /// <summary>
        /// Details is included twice because one ThenInclude chain loads only one of its
        /// references, here the type and the type detail.
        /// </summary>
        protected override IQueryable<AmendmentHeader> Read() => _repository.Query().Include(x => x.MasterCustomer).Include(x => x.Attachments)
            .Include(x => x.Details).ThenInclude(x => x.MasterAmendmentType).Include(x => x.Details).ThenInclude(x => x.MasterAmendmentTypeDetail);

        private IQueryable<AmendmentHeader> Filter(ViewAmendmentByFilterVM f, int? userId)
        {
            // Text filters lower both sides and match substrings. A null or empty filter value
            // drops its condition. The status must match exactly.
            return Owned(userId).Where(x => (string.IsNullOrEmpty(f.DocumentNo) || x.DocumentNo.ToLower().Contains(f.DocumentNo.ToLower()))
                && (string.IsNullOrEmpty(f.OANo) || x.OANo.ToLower().Contains(f.OANo.ToLower()))
                && (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId)
                && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue));
        }

        public Task<List<ViewAmendmentHeaderVM>> GetAllData(int? userId) => Task.FromResult(List<ViewAmendmentHeaderVM>(Owned(userId)));

        public Task<List<ViewAmendmentHeaderVM>> GetByFilter(ViewAmendmentByFilterVM filter, int? userId) => Task.FromResult(List<ViewAmendmentHeaderVM>(Filter(filter, userId)));

        /// <summary>
        /// Declared with new, so a call through the base type runs the base method, not this one.
        /// </summary>
        public new Task<PaginationResult<ViewAmendmentHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId)
        {
            return Task.FromResult(Page<ViewAmendmentHeaderVM>(Owned(userId), pageNumber, pageSize));
        }

        public Task<PaginationResult<ViewAmendmentHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewAmendmentByFilterVM filter, int? userId)
        {
            return Task.FromResult(Page<ViewAmendmentHeaderVM>(Filter(filter, userId), pageNumber, pageSize));
        }

        public async Task<ReturnBy<ViewAmendmentHeaderVM>> GetPaginated(PaginationBy paginationBy)
        {
            // A null search becomes empty, and an empty search matches every undeleted header.
            string search = (paginationBy.CommonSearch ?? string.Empty).ToLower();
            // A null OANo or customer name reads as empty, so it still matches an empty search.
            var (list, count) = await Page(Read().Where(x => !x.IsDelete && (x.DocumentNo.ToLower().Contains(search) || (x.OANo ?? "").ToLower().Contains(search)
                || (x.MasterCustomer.Name ?? "").ToLower().Contains(search))), paginationBy);
            return new ReturnBy<ViewAmendmentHeaderVM> { list = _mapper.Map<List<ViewAmendmentHeaderVM>>(list), RecordCount = count };
        }

        public Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            return Task.FromResult(_mapper.Map<List<ViewAttachmentVM>>(_attachments.FindAll(x => x.AmendmentHeaderId == headerId)));
        }

        public override async Task<ViewAmendmentHeaderByIdVM> GetDataById(int id, int? editedBy = null)
        {
            ViewAmendmentHeaderByIdVM vm = await base.GetDataById(id, editedBy);
            if (vm != null)
            {
                // With no backup type id there is no lookup and the name stays null.
                vm.MasterBackupType = vm.MasterBackupTypeId == null ? null : _unitOfWork.GetRepository<MasterBackupType>().GetById(vm.MasterBackupTypeId.Value)?.Type;
                vm.WaitingEmployee = Employee(vm.WaitingEmployeeId)?.Name;
                vm.ApprovalHistory = History(_history.FindAll(x => x.AmendmentHeaderId == id));
            }
            return vm;
        }

        public Task<ViewAmendmentHeaderVM> Create(CreateAmendmentHeaderVM createVM, int? userId, List<AmendmentAttachmentVM> attachments, string documentNumber)
        {
            AmendmentHeader header = _mapper.Map<AmendmentHeader>(createVM);
            header.Attachments = _mapper.Map<List<AmendmentAttachment>>(attachments);
            (header.DocumentNo, header.FromUserId, header.IsActive, header.CreatedBy, header.CreatedDate) = (documentNumber, userId, true, userId, DateTime.Now);
            // A header created with no waiting employee starts with no approval status; with one
            // it starts as Waiting.
            header.SeedingApprovalStatusValue = header.WaitingEmployeeId == null ? null : Waiting;
            // This only adds the header to the unit of work. Nothing here saves it.
            _repository.Create(header);
            return Task.FromResult(_mapper.Map<ViewAmendmentHeaderVM>(header));
        }

        public async Task Modify(EditAmendmentHeaderVM editVM, int? userId, List<AmendmentAttachmentVM> attachments)
        {
            await Change(editVM.Id, header =>
            {
                _mapper.Map(editVM, header);
                (header.ModifiedBy, header.ModifiedDate, header.EditingBy) = (userId, DateTime.Now, null);
            });
            // Null Details keeps the stored details, while an empty list deletes them all.
            if (editVM.Details != null)
            {
                // ExecuteDeleteAsync runs in the database at once, outside the unit of work. The
                // old details stay deleted even if the save below fails.
                await _details.Query().Where(x => x.AmendmentHeaderId == editVM.Id).ExecuteDeleteAsync();
                _mapper.Map<List<AmendmentDetail>>(editVM.Details).ForEach(x => { x.AmendmentHeaderId = editVM.Id; _details.Create(x); });
            }
            // Given attachments are added next to the existing ones and never replace them.
            _mapper.Map<List<AmendmentAttachment>>(attachments).ForEach(x => { x.AmendmentHeaderId = editVM.Id; _attachments.Create(x); });
            // The header change, the new details and the attachments are written in this one save.
            await _unitOfWork.SaveAsync();
        }

        public async Task<ApprovalResponseVM> ChangeStatus(int id, string seedingApprovalEventValue, string remarks)
        {
            AmendmentHeader header = _repository.Find(x => x.Id == id && !x.IsDelete);
            if (header == null)
            {
                return new ApprovalResponseVM { Message = StatusMessages.NotFound };
            }
            // Read before the flow runs, so the history row and the mail name whoever was waiting
            // when the event came.
            int? approver = header.WaitingEmployeeId;
            var step = new ApprovalStep { Status = header.SeedingApprovalStatusValue, WaitingEmployeeId = approver };
            ApprovalResponseVM result = ApprovalFlow.Apply(step, seedingApprovalEventValue, EmployeeOfUser(header.CreatedBy), Employee(approver)?.QuotationApprovalUserId);
            // When the event is not completed nothing is stored. The response still carries the
            // document number and the current waiting employee.
            if (result.IsEventCompleted)
            {
                (header.SeedingApprovalStatusValue, header.WaitingEmployeeId) = (step.Status, step.WaitingEmployeeId);
                _repository.Update(header);
                _history.Create(HistoryRow(new AmendmentApprovalHistory { AmendmentHeaderId = id }, seedingApprovalEventValue, step.Status, approver, result, remarks));
                // Saved before mailing, so a failed mail does not undo the status change.
                await _unitOfWork.SaveAsync();
                if (step.Status == Waiting)
                {
                    // The sender is the approver who acted. The receiver is looked up inside
                    // MailApprover.
                    await MailApprover(header, Employee(approver)?.Name, remarks);
                }
            }
            result.DocumentNumber = header.DocumentNo;
            result.WaitingEmployeeId = header.WaitingEmployeeId;
            return result;
        }

        /// <summary>Mails the employee that the amendment now waits for, under the AmendmentCreate template, while it is active.</summary>
        private async Task MailApprover(AmendmentHeader header, string sender, string remarks)
        {
            // A missing or inactive template means no mail, not an error.
            if (!await _configureEmailTemplateService.IsTemplateActive(_appSettings.ModuleAmendmentText, EmailTemplates.AmendmentCreate))
            {
                return;
            }
            // The receiver is the employee now waiting. If there is none, the name and address are
            // null.
            MasterEmployee receiver = Employee(header.WaitingEmployeeId);
            var body = new MailRequestBody
            {
                ModuleId = (int)EnumList.ModuleEnum.Amendment,
                EmailTEmplateName = EmailTemplates.AmendmentCreate,
                DocNo = header.DocumentNo,
                ReceiverName = receiver?.Name,
                LoggedInUser = sender,
                Message = remarks,
                Status = header.SeedingApprovalStatusValue,
                ServerPath = _appSettings.ServerPath
            };
            await Mail(new MailRequest { ToEmail = receiver?.Email }, body);
        }

        public async Task<bool> DeleteAttachmentById(int id)
        {
            AmendmentAttachment attachment = _attachments.GetById(id);
            if (attachment == null)
            {
                return false;
            }
            // The stored FilePath is relative to the configured FilePath root.
            string file = Path.Combine(_appSettings.FilePath, attachment.FilePath);
            // A file that is already gone does not stop the row from being deleted.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            // Deleted in the database at once, with no save needed.
            await _attachments.Query().Where(x => x.Id == id).ExecuteDeleteAsync();
            return true;
        }

        /// <summary>
        /// Every call marks the amendment converted and replaces any earlier flow order number.
        /// </summary>
        public Task ConvertToFlow(int id, string orderNumber, bool isFlowEdit = false) => Change(id, x => (x.IsConvertedToFlow, x.FlowOrderNumber) = (true, orderNumber));
    }
}
