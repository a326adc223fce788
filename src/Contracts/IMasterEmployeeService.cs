namespace PeldaTec.Contracts
{
    public interface IMasterEmployeeService
    {
    }
}
