using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class FOCService : IFOCService
    {
    }
}
