namespace PeldaTec.Contracts
{
    public interface IMasterDocumentTypeService
    {
    }
}
