namespace PeldaTec.Contracts
{
    public interface IMasterBranchService
    {
    }
}
