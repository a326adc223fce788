using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts.Common
{
    public interface INotificationService
    {
        /// <summary>The user's notifications by module, read over the connection string given.</summary>
        Task<NotificationCountVM> GetNotifyCount(int? userId, string connectionString);
    }
}
