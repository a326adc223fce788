using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterBoxTypeService : IMasterBoxTypeService
    {
    }
}
