namespace PeldaTec.Contracts
{
    public interface IMasterStateService
    {
    }
}
