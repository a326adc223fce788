namespace PeldaTec.Contracts
{
    public interface ISeedingCustomerCategoryService
    {
    }
}
