namespace PeldaTec.Contracts
{
    public interface IComplaintService
    {
    }
}
