using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBLauffMasterService : IDIBLauffMasterService
    {
    }
}
