namespace PeldaTec.Contracts
{
    public interface IMasterXMLInfoService
    {
    }
}
