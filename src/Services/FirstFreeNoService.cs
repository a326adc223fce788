using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class FirstFreeNoService : IFirstFreeNoService
    {
    }
}
