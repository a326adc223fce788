namespace PeldaTec.Contracts
{
    public interface IQuotationXMLTechDataService
    {
    }
}
