namespace PeldaTec.Contracts
{
    public interface IMasterApplicationService
    {
    }
}
