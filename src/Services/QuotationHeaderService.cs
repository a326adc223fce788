using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class QuotationHeaderService : IQuotationHeaderService
    {
    }
}
