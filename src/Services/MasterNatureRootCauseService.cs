using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterNatureRootCauseService : IMasterNatureRootCauseService
    {
    }
}
