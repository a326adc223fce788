namespace PeldaTec.Contracts
{
    public interface IMailLogCOPSService
    {
    }
}
