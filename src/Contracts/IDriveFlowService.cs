namespace PeldaTec.Contracts
{
    public interface IDriveFlowService
    {
    }
}
