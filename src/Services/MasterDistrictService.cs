using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDistrictService : IMasterDistrictService
    {
    }
}
