namespace PeldaTec.Contracts
{
    public interface IMasterStatusService
    {
    }
}
