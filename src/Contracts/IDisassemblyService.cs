namespace PeldaTec.Contracts
{
    public interface IDisassemblyService
    {
    }
}
