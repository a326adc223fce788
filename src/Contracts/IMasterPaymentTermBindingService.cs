namespace PeldaTec.Contracts
{
    public interface IMasterPaymentTermBindingService
    {
    }
}
