namespace PeldaTec.Contracts
{
    public interface IMasterLinkService
    {
    }
}
