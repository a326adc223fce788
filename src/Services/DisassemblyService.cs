using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DisassemblyService : IDisassemblyService
    {
    }
}
