namespace PeldaTec.Contracts
{
    public interface IUserRightService
    {
    }
}
