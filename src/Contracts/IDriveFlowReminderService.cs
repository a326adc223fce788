namespace PeldaTec.Contracts
{
    public interface IDriveFlowReminderService
    {
    }
}
