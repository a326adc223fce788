namespace Contracts
{
    public interface IMenuService
    {
    }
}
