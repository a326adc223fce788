using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DriveFlowReminderService : IDriveFlowReminderService
    {
    }
}
