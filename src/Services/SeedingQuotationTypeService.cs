using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingQuotationTypeService : ISeedingQuotationTypeService
    {
    }
}
