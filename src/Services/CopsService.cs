using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class CopsService : ICopsService
    {
    }
}
