namespace PeldaTec.Contracts
{
    public interface IMasterSubDepartmentService
    {
    }
}
