using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class CommonService : ICommonService
    {
    }
}
