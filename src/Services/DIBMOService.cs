using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DIBMOService : IDIBMOService
    {
    }
}
