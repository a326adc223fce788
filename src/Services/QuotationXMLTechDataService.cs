using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class QuotationXMLTechDataService : IQuotationXMLTechDataService
    {
    }
}
