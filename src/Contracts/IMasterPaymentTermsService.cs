namespace PeldaTec.Contracts
{
    public interface IMasterPaymentTermsService
    {
    }
}
