using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterEmployeeService : IMasterEmployeeService
    {
    }
}
