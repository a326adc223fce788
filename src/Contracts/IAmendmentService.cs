namespace PeldaTec.Contracts
{
    public interface IAmendmentService
    {
    }
}
