using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterSubDepartmentService : IMasterSubDepartmentService
    {
    }
}
