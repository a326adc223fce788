using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBPartMasterService : IDIBPartMasterService
    {
    }
}
