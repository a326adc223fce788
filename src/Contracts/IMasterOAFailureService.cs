namespace PeldaTec.Contracts
{
    public interface IMasterOAFailureService
    {
    }
}
