namespace PeldaTec.Contracts
{
    public interface IMasterAttachmentTypeService
    {
    }
}
