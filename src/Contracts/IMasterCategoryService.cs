namespace PeldaTec.Contracts
{
    public interface IMasterCategoryService
    {
    }
}
