namespace PeldaTec.Contracts
{
    public interface ISeedingPaymentTermTypeService
    {
    }
}
