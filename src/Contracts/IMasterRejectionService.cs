namespace PeldaTec.Contracts
{
    public interface IMasterRejectionService
    {
    }
}
