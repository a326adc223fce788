using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterLinkService : IMasterLinkService
    {
    }
}
