namespace PeldaTec.Contracts
{
    public interface IMasterAnnexureService
    {
    }
}
