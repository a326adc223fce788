namespace PeldaTec.Contracts
{
    public interface IMasterAnnouncementService
    {
    }
}
