using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MappingDriveFlowEmployeeService : IMappingDriveFlowEmployeeService
    {
    }
}
