using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBORService : IDIBORService
    {
    }
}
