namespace PeldaTec.Contracts
{
    public interface IFirstFreeNoService
    {
    }
}
