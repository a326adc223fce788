using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCurrencyService : IMasterCurrencyService
    {
    }
}
