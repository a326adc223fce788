namespace PeldaTec.Contracts
{
    public interface IMasterHSNCodesXMLService
    {
    }
}
