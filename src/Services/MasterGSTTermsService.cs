using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterGSTTermsService : IMasterGSTTermsService
    {
    }
}
