namespace PeldaTec.Contracts
{
    public interface IMasterContainerNumberService
    {
    }
}
