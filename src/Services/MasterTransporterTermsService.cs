using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterTransporterTermsService : IMasterTransporterTermsService
    {
    }
}
