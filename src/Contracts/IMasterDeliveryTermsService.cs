namespace PeldaTec.Contracts
{
    public interface IMasterDeliveryTermsService
    {
    }
}
