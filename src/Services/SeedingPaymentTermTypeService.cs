using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class SeedingPaymentTermTypeService : ISeedingPaymentTermTypeService
    {
    }
}
