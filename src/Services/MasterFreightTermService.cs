using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterFreightTermService : IMasterFreightTermService
    {
    }
}
