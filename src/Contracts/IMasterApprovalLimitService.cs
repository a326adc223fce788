namespace PeldaTec.Contracts
{
    public interface IMasterApprovalLimitService
    {
    }
}
