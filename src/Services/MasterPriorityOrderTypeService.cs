using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterPriorityOrderTypeService : IMasterPriorityOrderTypeService
    {
    }
}
