using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterClosingRemarkService : IMasterClosingRemarkService
    {
    }
}
