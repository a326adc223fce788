using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IQuotationApprovalService
    {
        /// <summary>
        /// The quotation type is passed as its seeding value string.
        /// </summary>
        Task<List<QuotationApprovalVM>> GetPendingApprovalByQuotationTypeData(string quotationTypeValue, int? userId = null);
        Task<QuotationApprovalByIdVM> GetByIdByQuotationTypeData(int quotationHeaderId, string quotationTypeValue);
    }
}
