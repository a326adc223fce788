using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCostOfDisassemblyService : IMasterCostOfDisassemblyService
    {
    }
}
