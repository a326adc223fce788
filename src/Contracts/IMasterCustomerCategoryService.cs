namespace PeldaTec.Contracts
{
    public interface IMasterCustomerCategoryService
    {
    }
}
