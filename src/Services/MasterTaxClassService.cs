using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterTaxClassService : IMasterTaxClassService
    {
    }
}
