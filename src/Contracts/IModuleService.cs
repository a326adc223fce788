namespace PeldaTec.Contracts
{
    public interface IModuleService
    {
    }
}
