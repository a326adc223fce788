namespace PeldaTec.Contracts
{
    public interface IMappingDriveFlowEmployeeService
    {
    }
}
