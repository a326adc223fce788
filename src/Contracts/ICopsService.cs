namespace PeldaTec.Contracts
{
    public interface ICopsService
    {
    }
}
