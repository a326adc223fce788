namespace PeldaTec.Contracts
{
    public interface IMasterCodeofNatureService
    {
    }
}
