using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCountryService : IMasterCountryService
    {
    }
}
