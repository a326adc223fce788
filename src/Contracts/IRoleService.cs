namespace Contracts
{
    public interface IRoleService
    {
    }
}
