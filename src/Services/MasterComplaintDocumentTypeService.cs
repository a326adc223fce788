using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterComplaintDocumentTypeService : IMasterComplaintDocumentTypeService
    {
    }
}
