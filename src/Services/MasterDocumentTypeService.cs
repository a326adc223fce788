using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDocumentTypeService : IMasterDocumentTypeService
    {
    }
}
