using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterOAFailureService : IMasterOAFailureService
    {
    }
}
