namespace PeldaTec.Contracts
{
    public interface IMasterComplaintCodeForCauseService
    {
    }
}
