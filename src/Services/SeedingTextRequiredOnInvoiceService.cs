using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingTextRequiredOnInvoiceService : ISeedingTextRequiredOnInvoiceService
    {
    }
}
