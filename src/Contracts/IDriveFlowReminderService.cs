using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDriveFlowReminderService : IBaseService<DriveFlowReminder>
    {
        /// <summary>
        /// Takes the create view model and an optional user id, not an entity.
        /// </summary>
        Task Create(CreateDriveFlowReminderVM createVM, int? userId);
        /// <summary>Marks the reminder as sent, saved.</summary>
        Task UpdateReminderSentById(int id);
    }
}
