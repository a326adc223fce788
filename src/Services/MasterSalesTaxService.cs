using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterSalesTaxService : IMasterSalesTaxService
    {
    }
}
