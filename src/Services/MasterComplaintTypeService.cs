using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterComplaintTypeService : IMasterComplaintTypeService
    {
    }
}
