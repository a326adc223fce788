using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Helpers;
using Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Quotations and their approvals. Each quotation type of a quotation's lines (PP, SD) has an approval: it
    /// starts from the quotation's creator and goes up each approver's reporting line (QuotationApprovalUserId)
    /// until it reaches an employee who may approve it finally (see MayFinalize), where it is finalized.
    /// </summary>
    public class QuotationHeaderService : RecordService<QuotationHeader>, IQuotationHeaderService
    {
        /// <summary>
        /// The enum names are cached as the strings stored in SeedingApprovalStatusValue.
        /// Comparisons against them are exact and case-sensitive.
        /// </summary>
        private static readonly string Waiting = ApprovalStatus.Waiting.ToString();
        private static readonly string Finalized = ApprovalStatus.Finalized.ToString();
        private readonly IMasterCustomerService _masterCustomerService;
        private readonly IMasterApprovalLimitService _masterApprovalLimitService;
        private readonly IMasterDiscountService _masterDiscountService;
        private readonly IRepository<MasterEmployee> _employees;
        private readonly IMapper _mapper;
        private readonly AppSettings _appSettings;

        public QuotationHeaderService(IUnitOfWork unitOfWork, IMapper mapper, IMasterCustomerService masterCustomerService, IMasterApprovalLimitService masterApprovalLimitService,
            IMasterDiscountService masterDiscountService, IOptions<AppSettings> appSettings) : base(unitOfWork)
        {
            _masterCustomerService = masterCustomerService;
            _masterApprovalLimitService = masterApprovalLimitService;
            _masterDiscountService = masterDiscountService;
            _employees = unitOfWork.GetRepository<MasterEmployee>();
            _mapper = mapper;
            _appSettings = appSettings.Value;
        }

        /// <summary>
        /// The bytes of a stored file, by its path as stored (relative to the program's folder).
        /// </summary>
        public Task<byte[]> GetFileByPath(string filePath)
        {
            // A relative path resolves against the process's current directory. A missing file
            // throws rather than yielding null.
            return File.ReadAllBytesAsync(filePath);
        }

        /// <summary>
        /// Mails the employee that the customer's approval of that type waits for, with the customer form that
        /// was filled for it, and the creator's e-mail.
        /// </summary>
        public void SendMail(int customerId, string customerAprovalTypeValue, int? userId, string createdByEmail)
        {
            _masterCustomerService.SendMail(customerId, customerAprovalTypeValue, userId, createdByEmail);
        }

        /// <summary>
        /// Loads every collection that Initiate, Record and Result touch. It is split into one SQL
        /// query per Include so that the collections don't multiply each other's rows.
        /// </summary>
        private IQueryable<QuotationHeader> Read() => _repository.Query().Include(x => x.MasterCustomer).Include(x => x.QuotationDetails).Include(x => x.Attachments)
            .Include(x => x.Approvals).Include(x => x.History).Include(x => x.ApprovedDiscountLog).AsSplitQuery();

        /// <summary>
        /// Soft-deleted quotations count as missing and throw, whereas GetDataById returns null for
        /// them.
        /// </summary>
        private QuotationHeader Quotation(int id) => Read().FirstOrDefault(x => x.Id == id && !x.IsDelete) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);

        public Task<ViewQuotationHeaderByIdVM> Create(CreateQuotationHeaderVM createQuotationHeaderVM, List<QuotationAttachmentVM> attachments, List<QuotationDetailVM> details, string quoteNumber, int userId)
        {
            QuotationHeader header = _mapper.Map<QuotationHeader>(createQuotationHeaderVM);
            (header.QuoteNumber, header.Date, header.IsActive, header.CreatedBy, header.CreatedDate) = (quoteNumber, DateTime.Now, true, userId, DateTime.Now);
            header.QuotationDetails = _mapper.Map<List<QuotationDetail>>(details);
            header.Attachments = _mapper.Map<List<QuotationAttachment>>(attachments);
            (header.Approvals, header.History, header.ApprovedDiscountLog) = (new(), new(), new());
            // Where Initiate finds no approver for a type, nothing starts. The quotation is still
            // created, with SeedingApprovalStatusValue left null.
            if (createQuotationHeaderVM.IsSelfApproved)
            {
                Initiate(header, userId, createQuotationHeaderVM.Remarks);
            }
            _repository.Create(header);
            return Task.FromResult(Result(header));
        }

        public ViewQuotationHeaderByIdVM GetDataById(int id)
        {
            QuotationHeader header = Read().FirstOrDefault(x => x.Id == id && !x.IsDelete);
            return header == null ? null : Result(header);
        }

        /// <summary>
        /// userId is not used, so the answer is the same as GetDataById.
        /// </summary>
        public ViewQuotationHeaderByIdVM GetDataById_PP(int id, int? userId) => GetDataById(id);

        public async Task<ViewQuotationHeaderByIdVM> Modify(EditQuotationHeaderVM editQuotationHeaderVM, List<QuotationAttachmentVM> attachments, List<QuotationDetailVM> details, int? userId)
        {
            QuotationHeader header = Quotation(editQuotationHeaderVM.Id);
            Edit(header, editQuotationHeaderVM, details, userId);
            header.Attachments.AddRange(_mapper.Map<List<QuotationAttachment>>(attachments));
            // Only a quotation whose approval never started is started here. A started one
            // restarts through ApprovalInitiateEditQuotationById.
            if (editQuotationHeaderVM.IsSelfApproved && header.SeedingApprovalStatusValue == null)
            {
                Initiate(header, userId, editQuotationHeaderVM.Remarks);
            }
            // Built before Store, which clears MasterCustomer, so the customer still reaches the
            // mapped result.
            var result = Result(header);
            await Store(header);
            return result;
        }

        /// <summary>Edits a quotation whose approval has started; its approval starts again with the lines as edited.</summary>
        public async Task<QuotationApprovalResponseVM> ApprovalInitiateEditQuotationById(EditQuotationHeaderVM editQuotationHeaderVM)
        {
            QuotationHeader header = Quotation(editQuotationHeaderVM.Id);
            Edit(header, editQuotationHeaderVM, editQuotationHeaderVM.QuotationDetails, editQuotationHeaderVM.UserId);
            var result = Initiate(header, editQuotationHeaderVM.UserId, editQuotationHeaderVM.Remarks);
            // Stored even when Initiate stops for want of an approver: the edits are kept and the
            // approvals stay as they were.
            await Store(header);
            return result;
        }

        /// <summary>Approve: the quotation is sent for approval (again); Reject: it is closed.</summary>
        public async Task<QuotationApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks)
        {
            QuotationHeader header = Quotation(id);
            var result = seedingApprovalEventValue == ApprovalEvent.Approve.ToString() ? Initiate(header, userId, remarks)
                : seedingApprovalEventValue == ApprovalEvent.Reject.ToString() ? Close(header, userId, remarks)
                : new QuotationApprovalResponseVM { Message = "Nothing waits for this approval" };
            // An unknown event, or an approval that could not start, leaves nothing to save.
            if (result.IsEventCompleted)
            {
                await Store(header);
            }
            return result;
        }

        /// <summary>
        /// An approver's step on the approval of one quotation type (through the shared ApprovalFlow): Approved sends
        /// it on to the approver's approver, or finalizes it where the approver may; Rejected rejects it back to the
        /// creator; Quoted closes a finalized one. The controller saves.
        /// </summary>
        public Task<QuotationApprovalResponseVM> UpdateApprovalStatus(QuotationApprovalHistoryVM quotationApprovalHistoryVM, int userId)
        {
            QuotationHeader header = Quotation(quotationApprovalHistoryVM.QuotationHeaderId);
            string type = quotationApprovalHistoryVM.SeedingQuotationTypeValue, done = quotationApprovalHistoryVM.SeedingApprovalEventValue;
            QuotationApproval approval = header.Approvals.FirstOrDefault(x => x.SeedingQuotationTypeValue == type) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            var result = Response(header, done);
            // A working copy. The approval itself changes only through Record, after every check
            // has passed, so an early return leaves it untouched.
            var step = new ApprovalStep { Status = approval.SeedingApprovalStatusValue, WaitingEmployeeId = approval.WaitingEmployeeId };
            if (done == ApprovalEvent.Quoted.ToString())
            {
                // Quoted is taken only from Finalized and moves it to Closed. The waiting employee
                // stays as it was.
                if (step.Status != Finalized)
                {
                    result.Message = "Only a finalized quotation can be quoted";
                    return Task.FromResult(result);
                }
                (step.Status, result.Message) = (ApprovalStatus.Closed.ToString(), "Quoted successfully");
            }
            else
            {
                // With no waiting employee, GetById(0) is asked, and a missing approver can never
                // finalize.
                MasterEmployee approver = _employees.GetById(approval.WaitingEmployeeId ?? 0);
                bool final = approver != null && MayFinalize(approver, type, approval.AverageDiscount);
                // An approval that neither finalizes here nor has anyone above returns with
                // nothing changed.
                if (done == ApprovalEvent.Approved.ToString() && !final && approver?.QuotationApprovalUserId == null)
                {
                    result.Message = _appSettings.NextUserNotAssignedMessage;
                    return Task.FromResult(result);
                }
                // Rejected is passed to ApprovalFlow as its Rejection event. The next employee is
                // null where this approver may finalize.
                var flow = ApprovalFlow.Apply(step, done == ApprovalEvent.Rejected.ToString() ? ApprovalEvent.Rejection.ToString() : done, result.DocumentCreatorId, final ? null : approver?.QuotationApprovalUserId);
                if (!flow.IsEventCompleted)
                {
                    result.Message = flow.Message;
                    return Task.FromResult(result);
                }
                // An Approved result is stored as Finalized, the status that Quoted and the header
                // look for.
                step.Status = step.Status == ApprovalStatus.Approved.ToString() ? Finalized : step.Status;
                (result.Message, result.ToEmployeeIdList) = (flow.Message, flow.ToEmployeeIdList);
            }
            // The history's sender is the acting user's employee, which need not be the employee
            // the approval waited for.
            Record(header, approval, step.Status, step.WaitingEmployeeId, done, EmployeeOfUser(userId), userId, quotationApprovalHistoryVM.Remarks);
            // The header waits while any type still waits. Example: finalizing PP here while SD
            // waits leaves the header Waiting.
            header.SeedingApprovalStatusValue = header.Approvals.Any(x => x.SeedingApprovalStatusValue == Waiting) ? Waiting : step.Status;
            // Anything that reads header.MasterCustomer, as Response did, has to run before it is
            // cleared here.
            header.MasterCustomer = null;
            _repository.Update(header);
            (result.IsEventCompleted, result.SeedingApprovalStatusValue, result.WaitingEmployeeId, result.DocumentOwnerId) = (true, step.Status, step.WaitingEmployeeId, step.WaitingEmployeeId ?? result.DocumentCreatorId);
            return Task.FromResult(result);
        }

        private QuotationApprovalResponseVM Response(QuotationHeader header, string seedingApprovalEventValue)
        {
            // Null where the creating user has no employee; Initiate then cannot start any type.
            int? creator = EmployeeOfUser(header.CreatedBy);
            return new QuotationApprovalResponseVM
            {
                SeedingApprovalEventValue = seedingApprovalEventValue, DocumentNumber = header.QuoteNumber, DocumentCreatorId = creator,
                DocumentOwnerId = creator, CustomerName = header.MasterCustomer?.Name
            };
        }

        /// <summary>
        /// Starts the approval of each quotation type of the lines from the quotation's creator: it is finalized at once
        /// where the creator may, else it waits for the creator's approver. Where a type has no one to go to, nothing starts.
        /// </summary>
        private QuotationApprovalResponseVM Initiate(QuotationHeader header, int? userId, string remarks)
        {
            var result = Response(header, null);
            MasterEmployee creator = _employees.GetById(result.DocumentCreatorId ?? 0);
            // Every type is checked before any approval changes, so either all types start or none
            // does.
            var steps = new List<(string Type, decimal Discount, bool Final)>();
            // Types come only from the current lines, so an approval of a type no longer in them
            // keeps its old state. With no lines nothing is recorded, and the header becomes
            // Finalized unless an older approval still waits.
            foreach (string type in header.QuotationDetails.Select(x => x.SeedingOrderTypeValue).Distinct())
            {
                decimal discount = Discount.Average(header, type);
                bool final = creator != null && MayFinalize(creator, type, discount);
                if (!final && creator?.QuotationApprovalUserId == null)
                {
                    result.Message = _appSettings.NextUserNotAssignedMessage;
                    return result;
                }
                steps.Add((type, discount, final));
            }
            foreach (var (type, discount, final) in steps)
            {
                QuotationApproval approval = header.Approvals.FirstOrDefault(x => x.SeedingQuotationTypeValue == type);
                if (approval == null)
                {
                    // One approval per type, reused on every restart.
                    header.Approvals.Add(approval = new QuotationApproval { QuotationHeaderId = header.Id, SeedingQuotationTypeValue = type, CreatedDate = DateTime.Now });
                }
                approval.AverageDiscount = discount;
                // creator is never null here: a final step needs it, and a null creator returns in
                // the check above.
                Record(header, approval, final ? Finalized : Waiting, final ? null : creator.QuotationApprovalUserId, ApprovalEvent.Approve.ToString(), creator.Id, userId, remarks);
            }
            header.SeedingApprovalStatusValue = header.Approvals.Any(x => x.SeedingApprovalStatusValue == Waiting) ? Waiting : Finalized;
            (result.IsEventCompleted, result.SeedingApprovalEventValue, result.SeedingApprovalStatusValue, result.Message) = (true, ApprovalEvent.Approve.ToString(), header.SeedingApprovalStatusValue, "Sent for approval");
            // Only the first waiting approval's employee is named. Where PP and SD wait for
            // different employees, the other is left out.
            result.WaitingEmployeeId = header.Approvals.FirstOrDefault(x => x.SeedingApprovalStatusValue == Waiting)?.WaitingEmployeeId;
            return result;
        }

        /// <summary>Closes the quotation and its approvals; the answer names the employee its approval waited for.</summary>
        private QuotationApprovalResponseVM Close(QuotationHeader header, int userId, string remarks)
        {
            var result = Response(header, ApprovalEvent.Reject.ToString());
            // Taken before the loop below clears every WaitingEmployeeId.
            result.WaitingEmployeeId = header.Approvals.FirstOrDefault(x => x.SeedingApprovalStatusValue == Waiting)?.WaitingEmployeeId;
            // Approvals already closed are skipped so that they get no second history row.
            foreach (QuotationApproval approval in header.Approvals.Where(x => x.SeedingApprovalStatusValue != ApprovalStatus.Closed.ToString()))
            {
                Record(header, approval, ApprovalStatus.Closed.ToString(), null, ApprovalEvent.Reject.ToString(), EmployeeOfUser(userId), userId, remarks);
            }
            header.SeedingApprovalStatusValue = ApprovalStatus.Closed.ToString();
            (result.IsEventCompleted, result.SeedingApprovalStatusValue, result.Message) = (true, header.SeedingApprovalStatusValue, "Quotation closed");
            return result;
        }

        /// <summary>Sets where an approval stands, with a history row; a finalized one logs its lines' discounts.</summary>
        private static void Record(QuotationHeader header, QuotationApproval approval, string status, int? waitingEmployeeId, string seedingApprovalEventValue, int? fromEmployeeId, int? userId, string remarks)
        {
            (approval.SeedingApprovalStatusValue, approval.WaitingEmployeeId) = (status, waitingEmployeeId);
            // One history row per call. ToEmployeeId is null once nothing waits.
            header.History.Add(new QuotationApprovalHistory
            {
                QuotationHeaderId = header.Id, SeedingQuotationTypeValue = approval.SeedingQuotationTypeValue, SeedingApprovalEventValue = seedingApprovalEventValue,
                SeedingApprovalStatusValue = status, FromEmployeeId = fromEmployeeId, ToEmployeeId = waitingEmployeeId, Remarks = remarks, CreatedBy = userId, CreatedDate = DateTime.Now
            });
            if (status == Finalized)
            {
                // Every finalization appends the type's lines as they stand now. Rows from an
                // earlier finalization are kept.
                header.ApprovedDiscountLog.AddRange(header.QuotationDetails.Where(x => x.SeedingOrderTypeValue == approval.SeedingQuotationTypeValue).Select(x => new QuotationApprovedDiscountLogDetails
                {
                    QuotationHeaderId = header.Id, SeedingOrderTypeValue = x.SeedingOrderTypeValue, Description = x.Description, Quantity = x.Quantity, LPEuro = x.LPEuro,
                    DiscountPercentage = x.DiscountPercentage, TotalLineAmount = x.TotalLineAmount, CreatedDate = DateTime.Now
                }));
            }
        }

        /// <summary>
        /// Whether the employee may approve a quotation type of that average discount finally: as the final approver
        /// of quotations (MasterDocumentFinalApprover, by designation code), or by an approval limit of the
        /// designation for that type, where the discount lies in the range in effect for it (MasterDiscount).
        /// </summary>
        private bool MayFinalize(MasterEmployee employee, string type, decimal discount)
        {
            // With no designation, GetById(0) is asked. An employee without a designation code
            // cannot be a final approver.
            string code = _unitOfWork.GetRepository<MasterDesignation>().GetById(employee.MasterDesignationId ?? 0)?.Code;
            if (code != null && _unitOfWork.GetRepository<MasterDocumentFinalApprover>().Query()
                .Any(x => x.IsActive && !x.IsDelete && x.DocumentType == _appSettings.ModuleQuotationText && x.FinalApprover == code))
            {
                return true;
            }
            // Both async answers are awaited by blocking on Result. The designation must hold a
            // limit in effect for the type, and the discount must lie in the valid range; a null
            // range answer counts as out of range.
            return _masterApprovalLimitService.GetByEffectiveDate(_appSettings.ModuleQuotationText, type).Result.Any(x => x.MasterDesignationId == employee.MasterDesignationId)
                && _masterDiscountService.CheckDiscountValidRange(discount, type).Result?.IsValid == true;
        }

        /// <summary>Sets the edited fields and lines; lines left out are deleted.</summary>
        private void Edit(QuotationHeader header, EditQuotationHeaderVM editQuotationHeaderVM, List<QuotationDetailVM> details, int? userId)
        {
            (header.MasterCustomerId, header.SeedingQuotationTypeValue, header.SeedingCurrencyTypeValue, header.Remarks) =
                (editQuotationHeaderVM.MasterCustomerId, editQuotationHeaderVM.SeedingQuotationTypeValue, editQuotationHeaderVM.SeedingCurrencyTypeValue, editQuotationHeaderVM.Remarks);
            // A null quote number keeps the current one.
            header.QuoteNumber = editQuotationHeaderVM.QuoteNumber ?? header.QuoteNumber;
            (header.ModifiedBy, header.ModifiedDate, header.EditingBy) = (userId, DateTime.Now, null);
            var kept = details.Select(x => x.Id).ToList();
            // ExecuteDelete runs in the database at once, outside SaveAsync, so lines left out are
            // gone even when the later save fails. Lines sent with Id 0 match no stored line and
            // keep nothing.
            _unitOfWork.GetRepository<QuotationDetail>().Query().Where(x => x.QuotationHeaderId == header.Id && !kept.Contains(x.Id)).ExecuteDelete();
            // The mapped lines keep the Ids sent, so the Update in Store changes the kept lines
            // and adds those with Id 0.
            header.QuotationDetails = _mapper.Map<List<QuotationDetail>>(details);
        }

        private async Task Store(QuotationHeader header)
        {
            header.MasterCustomer = null;
            _repository.Update(header);
            await _unitOfWork.SaveAsync();
        }

        private ViewQuotationHeaderByIdVM Result(QuotationHeader header)
        {
            var result = _mapper.Map<ViewQuotationHeaderByIdVM>(header);
            // True once an approval has started, whatever its status now.
            result.IsSelfApproved = header.SeedingApprovalStatusValue != null;
            result.WaitingEmployeePP = WaitingEmployee(header, QuotationType.PP);
            result.WaitingEmployeeSD = WaitingEmployee(header, QuotationType.SD);
            return result;
        }

        public Task ConvertToCops(int id) => Change(id, x => x.IsConvertedToCops = true);

        /// <summary>
        /// 0, not null, where no approval of that type waits.
        /// </summary>
        private static int WaitingEmployee(QuotationHeader header, QuotationType type) =>
            header.Approvals.FirstOrDefault(x => x.SeedingQuotationTypeValue == type.ToString() && x.SeedingApprovalStatusValue == Waiting)?.WaitingEmployeeId ?? 0;

        /// <summary>The average discount of a quotation type's lines as BaseController works it out (GetAverageDisCount), in the quotation's currency at a rate of 1.</summary>
        private sealed class Discount : global::PeldaTec.WebApi.Controllers.BaseController<QuotationHeader>
        {
            public static decimal Average(QuotationHeader header, string type)
            {
                // Only lines with list price, quantity and total all set take part.
                var lines = header.QuotationDetails.Where(x => x.SeedingOrderTypeValue == type && x.LPEuro != null && x.Quantity != null && x.TotalLineAmount != null)
                    .Select(x => new QuotationApprovedDiscountLogDetailsVM { LPEuro = x.LPEuro, Quantity = x.Quantity, TotalLineAmount = x.TotalLineAmount }).ToList();
                // 0 where the lines have no list value at all, so GetAverageDisCount only gets
                // lines with a positive list total. A rate of 1 leaves amounts in the quotation's
                // currency.
                return lines.Sum(x => x.LPEuro * x.Quantity) > 0 ? GetAverageDisCount(type, lines, 1, header.SeedingCurrencyTypeValue) : 0;
            }
        }
    }
}
