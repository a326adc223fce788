namespace PeldaTec.Contracts
{
    public interface IMasterFreightTermService
    {
    }
}
