using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class PerformaInvoiceHeaderService : IPerformaInvoiceHeaderService
    {
    }
}
