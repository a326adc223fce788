namespace PeldaTec.Contracts
{
    public interface IQuotationHeaderService
    {
    }
}
