namespace PeldaTec.Contracts
{
    public interface IMasterSubAttachmentTypeService
    {
    }
}
