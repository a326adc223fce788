using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class QuotationApprovalService : IQuotationApprovalService
    {
    }
}
