using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterLREndorsedService : IMasterLREndorsedService
    {
    }
}
