namespace PeldaTec.Contracts
{
    public interface ISeedingCustomerTypeService
    {
    }
}
