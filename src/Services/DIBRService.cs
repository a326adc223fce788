using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBRService : IDIBRService
    {
    }
}
