using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Services
{
    /// <summary>
    /// Disassembly reports with their lines, attachments and approval history, on the shared
    /// document base.
    /// </summary>
    public class DisassemblyService : DocumentService<DisassemblyHeader, DisassemblyAttachment, ViewDisassemblyHeaderVM, CreateDisassemblyHeaderVM, EditDisassemblyHeaderVM>, IDisassemblyService
    {
        /// <summary>
        /// Held as text because statuses are stored as enum names.
        /// </summary>
        private static readonly string Completed = ApprovalStatus.Completed.ToString();
        private readonly IRepository<DisassemblyDetail> _details;
        private readonly IRepository<DisassemblyApprovalHistory> _history;

        public DisassemblyService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _details = unitOfWork.GetRepository<DisassemblyDetail>();
            _history = unitOfWork.GetRepository<DisassemblyApprovalHistory>();
        }

        /// <summary>
        /// Every header read carries its customer, creator, awaited employee and attachments.
        /// </summary>
        protected override IQueryable<DisassemblyHeader> Read() => _repository.Query()
            .Include(x => x.MasterCustomer).Include(x => x.DocumentCreator).Include(x => x.WaitingEmployee).Include(x => x.Attachments);

        private IQueryable<DisassemblyHeader> Filter(ViewDisassemblyByFilterVM f, int? userId)
        {
            // Empty filter fields match everything. DocumentNo matches as a substring.
            return Owned(userId).Where(x => (string.IsNullOrEmpty(f.DocumentNo) || x.DocumentNo.Contains(f.DocumentNo))
                && (f.MasterCustomerId == null || x.MasterCustomerId == f.MasterCustomerId)
                && (string.IsNullOrEmpty(f.SeedingApprovalStatusValue) || x.SeedingApprovalStatusValue == f.SeedingApprovalStatusValue));
        }

        public Task<List<ViewDisassemblyHeaderVM>> GetAllData(int? userId = null) => Task.FromResult(List<ViewDisassemblyHeaderVM>(Owned(userId)));

        public Task<List<ViewDisassemblyHeaderVM>> GetPendingApproval(int? userId = null) => Task.FromResult(List<ViewDisassemblyHeaderVM>(Inbox(userId)));

        public Task<List<ViewDisassemblyHeaderVM>> GetByFilter(ViewDisassemblyByFilterVM filter, int? userId = null) => Task.FromResult(List<ViewDisassemblyHeaderVM>(Filter(filter, userId)));

        public override Task<PaginationResult<ViewDisassemblyHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null) => Task.FromResult(Page<ViewDisassemblyHeaderVM>(Owned(userId), pageNumber, pageSize));

        public Task<PaginationResult<ViewDisassemblyHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDisassemblyByFilterVM filter, int? userId = null)
        {
            return Task.FromResult(Page<ViewDisassemblyHeaderVM>(Filter(filter, userId), pageNumber, pageSize));
        }

        public Task<List<ViewAttachmentVM>> GetAttachment(int headerId)
        {
            return Task.FromResult(_mapper.Map<List<ViewAttachmentVM>>(_attachments.FindAll(x => x.DisassemblyHeaderId == headerId)));
        }

        public new async Task<ViewDisassemblyHeaderByIdVM> GetDataById(int id, int? editedBy = null)
        {
            // Include is repeated before each ThenInclude so that all three lookups of the lines
            // are loaded.
            DisassemblyHeader header = Read().Include(x => x.Details).ThenInclude(x => x.MasterUnitDamage).Include(x => x.Details).ThenInclude(x => x.MasterBackupType)
                .Include(x => x.Details).ThenInclude(x => x.MasterCostOfDisassembly).FirstOrDefault(x => x.Id == id && !x.IsDelete);
            if (header == null)
            {
                return null;
            }
            // Marks who is editing: stored through Change, and set on the loaded header too so the
            // answer shows it.
            if (editedBy != null)
            {
                await Change(id, record => record.EditingBy = editedBy);
                header.EditingBy = editedBy;
            }
            var vm = _mapper.Map<ViewDisassemblyHeaderByIdVM>(header);
            vm.ApprovalHistory = History(_history.FindAll(x => x.DisassemblyHeaderId == id));
            return vm;
        }

        public Task<ViewDisassemblyHeaderVM> Create(CreateDisassemblyHeaderVM createVM, int? userId, List<DisassemblyAttachmentVM> attachments, string documentNo)
        {
            DisassemblyHeader header = _mapper.Map<DisassemblyHeader>(createVM);
            header.DocumentNo = documentNo;
            header.Attachments = _mapper.Map<List<DisassemblyAttachment>>(attachments);
            header.IsActive = true;
            header.CreatedBy = userId;
            header.CreatedDate = DateTime.Now;
            header.DocumentCreatorId = EmployeeOfUser(userId);
            // It waits for its creator's disassembly approver; a creator without one submits it later.
            header.WaitingEmployeeId = Employee(header.DocumentCreatorId)?.DisassemblyApprovalUserId;
            // A null status is a report not yet submitted. Approve hands such a report on.
            header.SeedingApprovalStatusValue = header.WaitingEmployeeId == null ? null : Waiting;
            _repository.Create(header);
            return Task.FromResult(_mapper.Map<ViewDisassemblyHeaderVM>(header));
        }

        public async Task<ViewDisassemblyHeaderVM> Modify(EditDisassemblyHeaderVM editVM, int? userId, List<DisassemblyAttachmentVM> attachments)
        {
            // EditingBy is cleared here, releasing the mark GetDataById sets.
            await Change(editVM.Id, header =>
            {
                _mapper.Map(editVM, header);
                header.ModifiedBy = userId;
                header.ModifiedDate = DateTime.Now;
                header.EditingBy = null;
            });
            // Null Details leaves the lines alone. A list, even an empty one, replaces them all.
            if (editVM.Details != null)
            {
                // ExecuteDeleteAsync runs in the database at once, apart from the save below. The
                // old lines are gone even if that save fails.
                await _details.Query().Where(x => x.DisassemblyHeaderId == editVM.Id).ExecuteDeleteAsync();
                _mapper.Map<List<DisassemblyDetail>>(editVM.Details).ForEach(x => { x.DisassemblyHeaderId = editVM.Id; _details.Create(x); });
            }
            // Attachments are only added here. Removal goes through DeleteAttachmentById.
            _mapper.Map<List<DisassemblyAttachment>>(attachments).ForEach(x => { x.DisassemblyHeaderId = editVM.Id; _attachments.Create(x); });
            await _unitOfWork.SaveAsync();
            // Read back after the save so the answer shows stored values.
            return _mapper.Map<ViewDisassemblyHeaderVM>(_repository.GetById(editVM.Id));
        }

        public Task<bool> DeleteAttachmentById(int id) => DeleteAttachment(id);

        public Task<ApprovalResponseVM> UpdateApprovalStatus(DisassemblyApprovalHistoryVM approvalHistoryVM, int userId)
        {
            return Approve(approvalHistoryVM.DisassemblyHeaderId, userId, approvalHistoryVM.SeedingApprovalEventValue, approvalHistoryVM.Remarks);
        }

        public Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks)
        {
            return Approve(id, userId, seedingApprovalEventValue, remarks);
        }

        /// <summary>
        /// One step of a report's approval through the shared flow, with a history row. Submit hands the report on:
        /// one that waits for nobody goes from its creator to the creator's disassembly approver; one that waits is
        /// approved, on to the disassembly approver of the employee it waited for, and is completed where there is
        /// none. The answer's event tells the mails what became of it: Submit where it went on (or was completed),
        /// Forward where it went back to its creator.
        /// </summary>
        private async Task<ApprovalResponseVM> Approve(int id, int? userId, string seedingApprovalEventValue, string remarks)
        {
            DisassemblyHeader header = _repository.GetById(id);
            if (header == null)
            {
                return new ApprovalResponseVM { Message = StatusMessages.NotFound };
            }
            // handOn is a Submit on a report that is neither waiting nor completed, i.e. still
            // with its creator.
            bool submit = seedingApprovalEventValue == ApprovalEvent.Submit.ToString();
            bool handOn = submit && header.SeedingApprovalStatusValue != Waiting && header.SeedingApprovalStatusValue != Completed;
            // Handing on asks for the creator's approver; otherwise the approver of the employee
            // the report waited for.
            int? next = Employee(handOn ? header.DocumentCreatorId : header.WaitingEmployeeId)?.DisassemblyApprovalUserId;
            // A creator without an approver cannot submit. Nothing is stored, and the answer has
            // no message and no completed event.
            if (handOn && next == null)
            {
                return new ApprovalResponseVM { DocumentNumber = header.DocumentNo, DocumentCreatorId = header.DocumentCreatorId };
            }
            // A hand-on enters the flow as a waiting step, so the approval below moves it to next.
            var step = new ApprovalStep { Status = handOn ? Waiting : header.SeedingApprovalStatusValue, WaitingEmployeeId = header.WaitingEmployeeId };
            // Submit enters the flow as an approval. The history row still records the caller's
            // event.
            ApprovalResponseVM result = ApprovalFlow.Apply(step, submit ? ApprovalEvent.Approval.ToString() : seedingApprovalEventValue, header.DocumentCreatorId, next);
            if (result.IsEventCompleted)
            {
                // Approved is stored as Completed, which later Submits do not hand on again.
                header.SeedingApprovalStatusValue = step.Status == ApprovalStatus.Approved.ToString() ? Completed : step.Status;
                header.WaitingEmployeeId = step.WaitingEmployeeId;
                _repository.Update(header);
                _history.Create(HistoryRow(new DisassemblyApprovalHistory { DisassemblyHeaderId = id, CreatedBy = userId }, seedingApprovalEventValue, header.SeedingApprovalStatusValue,
                    EmployeeOfUser(userId), result, remarks));
                await _unitOfWork.SaveAsync();
                // A hand-on replaces the flow's message with its own.
                result.Message = handOn ? "Submitted successfully" : result.Message;
                result.SeedingApprovalStatusValue = header.SeedingApprovalStatusValue;
                // Waiting or completed tells the mails Submit; anything else, a return to the
                // creator, tells them Forward.
                result.SeedingApprovalEventValue = (header.SeedingApprovalStatusValue == Waiting || header.SeedingApprovalStatusValue == Completed ? ApprovalEvent.Submit : ApprovalEvent.Forward).ToString();
            }
            // Set even when the event did not complete, for the caller's mails and messages.
            result.DocumentNumber = header.DocumentNo;
            return result;
        }

        public Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId = null)
        {
            // Since its last approval step, else since it was made.
            return Task.FromResult(Notifications(Read(), employeeId, x => _history.Query().Where(h => h.DisassemblyHeaderId == x.Id).Max(h => (DateTime?)h.CreatedDate) ?? x.CreatedDate));
        }

        /// <summary>
        /// Marks the report converted and stores the flow order number.
        /// </summary>
        public Task ConvertToFlow(int id, string orderNumber, bool isFlowEdit = false) => Change(id, x => (x.IsConvertedToFlow, x.FlowOrderNumber) = (true, orderNumber));
    }
}
