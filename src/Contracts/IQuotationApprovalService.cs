namespace PeldaTec.Contracts
{
    public interface IQuotationApprovalService
    {
    }
}
