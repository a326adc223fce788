using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>The reminders of drive flows; a new one is active and not yet sent.</summary>
    public class DriveFlowReminderService : BaseService<DriveFlowReminder, ViewDriveFlowReminderVM, CreateDriveFlowReminderVM, CreateDriveFlowReminderVM>, IDriveFlowReminderService
    {
        public DriveFlowReminderService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task UpdateReminderSentById(int id) => Change(id, x => x.IsReminderSent = true);
    }
}
