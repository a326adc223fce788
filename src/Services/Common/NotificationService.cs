using PeldaTec.Contracts.Common;

namespace PeldaTec.Services.Common
{
    public class NotificationService : INotificationService
    {
    }
}
