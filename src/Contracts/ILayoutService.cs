namespace Contracts
{
    public interface ILayoutService
    {
    }
}
