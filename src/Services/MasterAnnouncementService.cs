using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterAnnouncementService : IMasterAnnouncementService
    {
    }
}
