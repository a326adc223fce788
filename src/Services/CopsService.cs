using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Services
{
    /// <summary>
    /// COPS orders with their order numbers, attachments and history. A new order waits for the COPS main user;
    /// one that is out of office hands it to its stand-in (OutOfOfficeUserId), one that has taken its MaxLoadPerDay
    /// today to its COPSNextUserId. An order can be transferred to another employee, who accepts it.
    /// </summary>
    public class CopsService : DocumentService<COPSHeader, COPSAttachment, ViewCopsHeaderByIdVM, CreateCopsHeaderVM, EditCopsHeaderVM>, ICopsService
    {
        /// <summary>
        /// Status text compared against the stored SeedingCopsStatusValue.
        /// </summary>
        private static readonly string Closed = CopsStatus.Closed.ToString();
        private readonly IRepository<COPSOrderNumber> _orderNumbers;
        private readonly IRepository<COPSHistory> _history;

        public CopsService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _orderNumbers = unitOfWork.GetRepository<COPSOrderNumber>();
            _history = unitOfWork.GetRepository<COPSHistory>();
        }

        protected override IQueryable<COPSHeader> Read() => _repository.Query().Include(x => x.FlowCreator).Include(x => x.WaitingUser).Include(x => x.Attachments);

        /// <summary>
        /// A null user sees every undeleted order. isInbox true gives only orders waiting for the
        /// user's employee, and false only orders the user created or whose creator is that
        /// employee. Null gives both.
        /// </summary>
        private IQueryable<COPSHeader> Owned(int? userId, bool? isInbox = null)
        {
            int? employeeId = EmployeeOfUser(userId);
            return Read().Where(x => !x.IsDelete && (userId == null
                || (isInbox != false && employeeId != null && x.WaitingUserId == employeeId)
                || (isInbox != true && (x.CreatedBy == userId || (employeeId != null && x.FlowCreatorId == employeeId)))));
        }

        private IQueryable<COPSHeader> Filter(ViewCOPSByFilterVM f, int? userId)
        {
            // The document number must match exactly, case included. The subject is a
            // case-insensitive substring.
            return Owned(userId).Where(x => (string.IsNullOrEmpty(f.DocumentNo) || x.DocumentNo == f.DocumentNo)
                && (string.IsNullOrEmpty(f.Subject) || x.Subject.ToLower().Contains(f.Subject.ToLower()))
                && (string.IsNullOrEmpty(f.SeedingCopsStatusValue) || x.SeedingCopsStatusValue == f.SeedingCopsStatusValue));
        }

        public Task<List<ViewCopsHeaderVM>> GetAllData(int? userId = null) => Task.FromResult(List<ViewCopsHeaderVM>(Owned(userId)));

        public Task<PaginationResult<ViewCopsHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null, bool? IsInbox = null) => Task.FromResult(Page<ViewCopsHeaderVM>(Owned(userId, IsInbox), pageNumber, pageSize));

        public Task<List<ViewCopsHeaderVM>> GetByFilter(ViewCOPSByFilterVM filter, int? userId = null) => Task.FromResult(List<ViewCopsHeaderVM>(Filter(filter, userId)));

        public Task<PaginationResult<ViewCopsHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewCOPSByFilterVM filter, int? userId = null) => Task.FromResult(Page<ViewCopsHeaderVM>(Filter(filter, userId), pageNumber, pageSize));

        public override async Task<ViewCopsHeaderByIdVM> GetDataById(int id, int? editedBy = null)
        {
            ViewCopsHeaderByIdVM vm = await base.GetDataById(id, editedBy);
            if (vm == null)
            {
                return null;
            }
            // FindAll loads the rows first, so the Id ordering runs in memory.
            vm.OrderNumberList = _mapper.Map<List<COPSOrderNumberVM>>(_orderNumbers.FindAll(x => x.COPSHeaderId == id).OrderBy(x => x.Id));
            vm.History = _history.FindAll(x => x.COPSHeaderId == id).OrderBy(x => x.Id).Select(x => new ViewCOPSHistoryVM
            {
                Event = x.Event,
                SeedingCopsStatusValue = x.SeedingCopsStatusValue,
                FromEmployee = Employee(x.FromEmployeeId)?.Name,
                ToEmployee = Employee(x.ToEmployeeId)?.Name,
                UserName = x.UserName,
                Remarks = x.Remarks,
                CreatedDate = x.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss")
            }).ToList();
            return vm;
        }

        public Task<List<ViewCOPSAttachmentVM>> GetAttachment(int headerId)
        {
            return Task.FromResult(_mapper.Map<List<ViewCOPSAttachmentVM>>(_attachments.FindAll(x => x.COPSHeaderId == headerId).OrderBy(x => x.Id)));
        }

        public Task<bool> DeleteAttachmentById(int id) => DeleteAttachment(id);

        public Task<ViewCopsHeaderVM> GetCopsHeaderByMessageId(string messageId)
        {
            return Task.FromResult(_mapper.Map<ViewCopsHeaderVM>(Read().FirstOrDefault(x => !x.IsDelete && x.MessageId == messageId)));
        }

        public Task<ViewCopsHeaderVM> GetCopsHeaderBySubject(string subject)
        {
            // Only the argument is trimmed, so a stored subject with outer spaces never matches. A
            // null subject throws.
            return Task.FromResult(_mapper.Map<ViewCopsHeaderVM>(Read().FirstOrDefault(x => !x.IsDelete && x.Subject.ToLower() == subject.Trim().ToLower())));
        }

        public Task<string> GetDocNoBySubjectAndMessageId(string subject, string messageId)
        {
            return Task.FromResult(_repository.Query().Where(x => !x.IsDelete && x.Subject.ToLower() == subject.Trim().ToLower() && x.MessageId == messageId)
                .Select(x => x.DocumentNo).FirstOrDefault());
        }

        public Task<int> getEmpByEmail(string email)
        {
            // Gives 0 when no undeleted employee has the email or the match has no user.
            return Task.FromResult(_employees.Query().Where(x => !x.IsDelete && x.Email.ToLower() == email.Trim().ToLower()).Select(x => x.UserId).FirstOrDefault() ?? 0);
        }

        /// <summary>Whom a new order waits for (see the class).</summary>
        private int? Assignee()
        {
            // Starts from the COPS main user with the lowest Id. If there is none, nobody is
            // assigned.
            MasterEmployee employee = _employees.Query().Where(x => x.IsCOPSMainUser && !x.IsDelete).OrderBy(x => x.Id).FirstOrDefault();
            var seen = new HashSet<int>();
            // The seen set ends a loop of hand-offs. With A passing to B and B back to A, A comes
            // up again and is kept.
            while (employee != null && seen.Add(employee.Id))
            {
                int id = employee.Id;
                int? next = employee.IsCOPSOutOfOffice ? employee.OutOfOfficeUserId
                    : employee.MaxLoadPerDay <= _repository.Query().Count(x => x.WaitingUserId == id && x.CreatedDate >= DateTime.Today) ? employee.COPSNextUserId : null;
                if (next == null)
                {
                    break;
                }
                employee = Employee(next);
            }
            return employee?.Id;
        }

        /// <summary>
        /// Status and FromEmployeeId are read from the header at the time of the call, so call this
        /// before WaitingUserId changes.
        /// </summary>
        private static COPSHistory Step(string action, COPSHeader header, int? toEmployeeId, int? userId, string userName, string remarks) => new COPSHistory
        {
            Event = action, SeedingCopsStatusValue = header.SeedingCopsStatusValue, FromEmployeeId = header.WaitingUserId, ToEmployeeId = toEmployeeId,
            UserName = userName, Remarks = remarks, CreatedBy = userId, CreatedDate = DateTime.Now
        };

        /// <summary>Adds the order (Pending where no status is given), brought in by the employee of the user FlowCreatorId.</summary>
        public Task<ViewCopsHeaderVM> Create(CreateCopsHeaderVM createVM, string documentNo, List<COPSAttachmentVM> attachments, int? userId, string userName)
        {
            COPSHeader header = _mapper.Map<COPSHeader>(createVM);
            // ??= writes the Pending default back into createVM as well as the header.
            header.SeedingCopsStatusValue = createVM.SeedingCopsStatusValue ??= CopsStatus.Pending.ToString();
            (header.DocumentNo, header.FlowCreatorId, header.IsActive, header.CreatedBy, header.CreatedDate) = (documentNo, EmployeeOfUser(createVM.FlowCreatorId), true, userId, DateTime.Now);
            header.Attachments = _mapper.Map<List<COPSAttachment>>(attachments);
            int? assignee = Assignee();
            // Built before WaitingUserId is set, so FromEmployeeId holds what the mapping gave,
            // and the assignee is the recipient.
            header.History = new List<COPSHistory> { Step("Create", header, assignee, userId, userName, null) };
            header.WaitingUserId = assignee;
            // Only added here. The caller's unit of work saves it.
            _repository.Create(header);
            return Task.FromResult(_mapper.Map<ViewCopsHeaderVM>(header));
        }

        /// <summary>
        /// Edits the subject and status; the order numbers given replace the order's, attachments with an id take the
        /// validity given, the new ones are added. An order number keeps whether it was converted to a flow.
        /// A change of status is kept in the history.
        /// </summary>
        public async Task<ViewCopsHeaderVM> Modify(EditCopsHeaderVM editVM, List<COPSAttachmentVM> attachments, int? userId, string userName)
        {
            // Read before the delete so the rebuilt numbers keep their flow flag.
            var assigned = _orderNumbers.FindAll(x => x.COPSHeaderId == editVM.Id && x.IsFlowAssigned == true).Select(x => x.Id).ToList();
            // A null OrderNumberList leaves the numbers alone, while an empty one deletes them
            // all.
            if (editVM.OrderNumberList != null)
            {
                var kept = editVM.OrderNumberList.Where(x => x.Id > 0).Select(x => x.Id.Value).ToList();
                // Runs in the database at once, before and outside the save done by Change.
                await _orderNumbers.Query().Where(x => x.COPSHeaderId == editVM.Id && !kept.Contains(x.Id)).ExecuteDeleteAsync();
            }
            // Only attachments of this order are updated, and ids that belong to other orders are
            // skipped.
            foreach (var item in editVM.COPSAttachmentList?.Where(x => x.Id > 0) ?? Enumerable.Empty<COPSAttachmentModelVM>())
            {
                COPSAttachment attachment = _attachments.Find(x => x.Id == item.Id && x.COPSHeaderId == editVM.Id);
                if (attachment != null)
                {
                    (attachment.SeedingValidityTypeValue, attachment.MasterSubAttachmentTypeId, attachment.ModifiedBy, attachment.ModifiedDate) = (item.SeedingValidityTypeValue, item.MasterSubAttachmentTypeId, userId, DateTime.Now);
                    _attachments.Update(attachment);
                }
            }
            COPSHeader header = null;
            await Change(editVM.Id, record =>
            {
                // History is written only when the status changes, and Step then records the new
                // status.
                if (record.SeedingCopsStatusValue != editVM.SeedingCopsStatusValue)
                {
                    record.SeedingCopsStatusValue = editVM.SeedingCopsStatusValue;
                    record.History = new List<COPSHistory> { Step("Edit", record, record.WaitingUserId, userId, userName, null) };
                }
                record.Subject = editVM.Subject;
                // A null email body keeps the stored one.
                record.FlowEmailBody = editVM.FlowEmailBody ?? record.FlowEmailBody;
                // A new number comes with Id 0. A kept one finds its flow flag by Id.
                record.OrderNumbers = editVM.OrderNumberList?.Select(x => new COPSOrderNumber { Id = x.Id ?? 0, OrderNumber = x.OrderNumber, IsFlowAssigned = assigned.Contains(x.Id ?? 0) }).ToList();
                record.Attachments = _mapper.Map<List<COPSAttachment>>(attachments);
                (record.ModifiedBy, record.ModifiedDate, record.EditingBy) = (userId, DateTime.Now, null);
                // header stays null if the callback never runs.
                header = record;
            });
            return _mapper.Map<ViewCopsHeaderVM>(header);
        }

        public async Task ConvertToCopsHistory(string documentNo, string moduleName, int? convertedId)
        {
            _unitOfWork.GetRepository<COPSConversionHistory>().Create(new COPSConversionHistory { DocumentNo = documentNo, ModuleName = moduleName, ConvertedId = convertedId, CreatedDate = DateTime.Now });
            await _unitOfWork.SaveAsync();
        }

        public Task<int> GetCurrentLoadOtherBranch(int employeeId)
        {
            // Counts transferred orders that are not closed. Accepted ones are included because
            // accepting leaves IsTransferred set.
            return Task.FromResult(_repository.Query().Count(x => !x.IsDelete && x.IsTransferred && x.WaitingUserId == employeeId && x.SeedingCopsStatusValue != Closed));
        }

        /// <summary>Hands the orders to the employee TransferToUserId; they are Transferred till it accepts them.</summary>
        public Task<List<ViewCopsHeaderVM>> TransferCops(TransferCopsVM transferCopsVM, int? userId)
        {
            // Ids that are missing or deleted are skipped. Changes are only tracked, so the caller
            // saves them.
            var headers = _repository.Query().Where(x => transferCopsVM.CopsHeaderIds.Contains(x.Id) && !x.IsDelete).ToList();
            foreach (COPSHeader header in headers)
            {
                header.SeedingCopsStatusValue = CopsStatus.Transferred.ToString();
                // Step runs before WaitingUserId moves, so the row records the previous holder as
                // the sender.
                header.History = new List<COPSHistory> { Step("Transfer", header, transferCopsVM.TransferToUserId, userId, null, transferCopsVM.Remarks) };
                (header.WaitingUserId, header.IsTransferred, header.ModifiedBy, header.ModifiedDate) = (transferCopsVM.TransferToUserId, true, userId, DateTime.Now);
                _repository.Update(header);
            }
            return Task.FromResult(_mapper.Map<List<ViewCopsHeaderVM>>(headers));
        }

        /// <summary>The user's employee accepts the order: it is Accepted and waits for that employee.</summary>
        public Task<CopsResponseVM> AcceptCops(AcceptrCopsVM acceptrCopsVM, int userId)
        {
            COPSHeader header = _repository.GetById(acceptrCopsVM.CopsHeaderId) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            header.SeedingCopsStatusValue = CopsStatus.Accepted.ToString();
            // A user with no employee leaves the order with its current waiting employee.
            int? employeeId = EmployeeOfUser(userId) ?? header.WaitingUserId;
            // Step reads the status after it is set to Accepted.
            header.History = new List<COPSHistory> { Step("Accept", header, employeeId, userId, _unitOfWork.GetRepository<User>().GetById(userId)?.UserName, acceptrCopsVM.Remarks) };
            (header.WaitingUserId, header.ModifiedBy, header.ModifiedDate) = (employeeId, userId, DateTime.Now);
            _repository.Update(header);
            return Task.FromResult(Response(header, "Accepted successfully"));
        }

        private static CopsResponseVM Response(COPSHeader header, string message) => new CopsResponseVM
        {
            IsEventCompleted = true, Message = message, DocumentNumber = header.DocumentNo, DocumentCreatorId = header.FlowCreatorId,
            WaitingEmployeeId = header.WaitingUserId, CopsStatus = header.SeedingCopsStatusValue, CopsSubject = header.Subject
        };

        /// <summary>An event that names a COPS status (such as Closed or Approved) sets the order to it, with a history row.</summary>
        public async Task<CopsResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks)
        {
            COPSHeader header = _repository.GetById(id);
            // Only an event that names a CopsStatus member exactly, case included, changes
            // anything.
            if (header == null || !Enum.GetNames<CopsStatus>().Contains(seedingApprovalEventValue))
            {
                return new CopsResponseVM { Message = header == null ? StatusMessages.NotFound : "Nothing to change" };
            }
            header.SeedingCopsStatusValue = seedingApprovalEventValue;
            header.History = new List<COPSHistory> { Step(seedingApprovalEventValue, header, header.WaitingUserId, userId, _unitOfWork.GetRepository<User>().GetById(userId)?.UserName, remarks) };
            (header.ModifiedBy, header.ModifiedDate) = (userId, DateTime.Now);
            _repository.Update(header);
            // Unlike transfer and accept, this method saves its own change.
            await _unitOfWork.SaveAsync();
            CopsResponseVM result = Response(header, "Status changed successfully");
            result.SeedingApprovalEventValue = seedingApprovalEventValue;
            return result;
        }

        public async Task ConvertToFlow(int id, List<string> orderNoList)
        {
            // Runs in the database at once with no save. Numbers not on this order are ignored.
            await _orderNumbers.Query().Where(x => x.COPSHeaderId == id && orderNoList.Contains(x.OrderNumber)).ExecuteUpdateAsync(x => x.SetProperty(o => o.IsFlowAssigned, true));
        }
    }
}
