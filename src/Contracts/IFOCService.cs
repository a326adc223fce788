namespace PeldaTec.Contracts
{
    public interface IFOCService
    {
    }
}
