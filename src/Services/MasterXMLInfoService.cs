using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterXMLInfoService : IMasterXMLInfoService
    {
    }
}
