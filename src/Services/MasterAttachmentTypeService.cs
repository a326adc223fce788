using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterAttachmentTypeService : IMasterAttachmentTypeService
    {
    }
}
