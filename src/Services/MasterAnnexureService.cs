using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterAnnexureService : IMasterAnnexureService
    {
    }
}
