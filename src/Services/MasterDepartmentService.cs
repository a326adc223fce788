using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterDepartmentService : IMasterDepartmentService
    {
    }
}
