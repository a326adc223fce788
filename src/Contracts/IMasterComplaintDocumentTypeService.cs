namespace PeldaTec.Contracts
{
    public interface IMasterComplaintDocumentTypeService
    {
    }
}
