namespace PeldaTec.Contracts
{
    public interface IMasterDocumentFinalApproverService
    {
    }
}
