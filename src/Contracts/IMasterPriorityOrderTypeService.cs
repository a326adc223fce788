namespace PeldaTec.Contracts
{
    public interface IMasterPriorityOrderTypeService
    {
    }
}
