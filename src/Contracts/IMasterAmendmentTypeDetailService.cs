namespace PeldaTec.Contracts
{
    public interface IMasterAmendmentTypeDetailService
    {
    }
}
