namespace PeldaTec.Contracts
{
    public interface IMasterDepartmentService
    {
    }
}
