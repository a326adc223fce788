namespace PeldaTec.Contracts
{
    public interface IMasterFOCReasonService
    {
    }
}
