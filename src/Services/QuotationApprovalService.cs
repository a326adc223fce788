using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;

namespace PeldaTec.Services
{
    /// <summary>The approvals of quotations by quotation type.</summary>
    public class QuotationApprovalService : RecordService<QuotationApproval>, IQuotationApprovalService
    {
        private readonly IMapper _mapper;

        public QuotationApprovalService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Approvals whose quotation is deleted are always left out. Every read here loads the
        /// quotation with its customer.
        /// </summary>
        private IQueryable<QuotationApproval> Read(string quotationTypeValue) =>
            _repository.Query().Include(x => x.QuotationHeader).ThenInclude(x => x.MasterCustomer).Where(x => x.SeedingQuotationTypeValue == quotationTypeValue && !x.QuotationHeader.IsDelete);

        /// <summary>The approvals of that type that wait: for the user's employee where a user is given, else all.</summary>
        public Task<List<QuotationApprovalVM>> GetPendingApprovalByQuotationTypeData(string quotationTypeValue, int? userId = null)
        {
            // A user without an employee maps to 0 rather than null, so they match only approvals
            // waiting on employee id 0 instead of seeing all pending approvals.
            int? employeeId = userId == null ? null : EmployeeOfUser(userId) ?? 0;
            // The status is stored as text and compared with the enum member's name.
            var pending = Read(quotationTypeValue).Where(x => x.SeedingApprovalStatusValue == ApprovalStatus.Waiting.ToString() && (employeeId == null || x.WaitingEmployeeId == employeeId));
            // Newest approvals come first, by descending Id.
            return Task.FromResult(_mapper.Map<List<QuotationApprovalVM>>(pending.OrderByDescending(x => x.Id).ToList()));
        }

        /// <summary>The approval of that type of the quotation, with the quotation's lines of that type, their tech data and its history.</summary>
        public Task<QuotationApprovalByIdVM> GetByIdByQuotationTypeData(int quotationHeaderId, string quotationTypeValue)
        {
            // AsSplitQuery loads lines and history in separate queries, so the two collections do
            // not multiply each other's rows in one joined result.
            QuotationApproval approval = Read(quotationTypeValue).Include(x => x.QuotationHeader.QuotationDetails).Include(x => x.QuotationHeader.History)
                .AsSplitQuery().FirstOrDefault(x => x.QuotationHeaderId == quotationHeaderId);
            // A quotation with no approval of that type gives null.
            if (approval == null)
            {
                return Task.FromResult<QuotationApprovalByIdVM>(null);
            }
            var result = _mapper.Map<QuotationApprovalByIdVM>(approval);
            // Only lines whose order type equals the quotation type are kept. The list mapped from
            // the approval is replaced by them.
            var lines = approval.QuotationHeader.QuotationDetails.Where(x => x.SeedingOrderTypeValue == quotationTypeValue).ToList();
            result.QuotationDetails = _mapper.Map<List<QuotationDetailVM>>(lines);
            var ids = lines.Select(x => x.Id).ToList();
            // Tech data is read only for the kept lines. No kept lines gives an empty list.
            result.TechData = _mapper.Map<List<QuotationXMLTechDataVM>>(_unitOfWork.GetRepository<QuotationXMLTechData>().FindAll(x => ids.Contains(x.QuotationDetailId)));
            // Only history entries of that quotation type are kept, oldest first by Id.
            result.History = _mapper.Map<List<QuotationHistoryVM>>(approval.QuotationHeader.History.Where(x => x.SeedingQuotationTypeValue == quotationTypeValue).OrderBy(x => x.Id));
            return Task.FromResult(result);
        }
    }
}
