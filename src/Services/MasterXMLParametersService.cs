using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterXMLParametersService : IMasterXMLParametersService
    {
    }
}
