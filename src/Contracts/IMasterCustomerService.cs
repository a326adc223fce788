namespace PeldaTec.Contracts
{
    public interface IMasterCustomerService
    {
    }
}
