namespace PeldaTec.Contracts
{
    public interface IDIBORService
    {
    }
}
