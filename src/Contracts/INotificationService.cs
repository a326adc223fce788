namespace PeldaTec.Contracts.Common
{
    public interface INotificationService
    {
    }
}
