using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterSubAttachmentTypeService : IMasterSubAttachmentTypeService
    {
    }
}
