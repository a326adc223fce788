namespace PeldaTec.Contracts
{
    public interface IDIBRService
    {
    }
}
