namespace PeldaTec.Contracts
{
    public interface IDIBLauffMasterService
    {
    }
}
