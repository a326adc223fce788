namespace PeldaTec.Contracts
{
    public interface IMasterClosingRemarkService
    {
    }
}
