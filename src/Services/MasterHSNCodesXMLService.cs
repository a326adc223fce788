using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterHSNCodesXMLService : IMasterHSNCodesXMLService
    {
    }
}
