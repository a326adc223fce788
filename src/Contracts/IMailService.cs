namespace PeldaTec.Contracts
{
    public interface IMailService
    {
    }
}
