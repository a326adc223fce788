namespace PeldaTec.Contracts
{
    public interface IMasterPriorityService
    {
    }
}
