namespace PeldaTec.Contracts
{
    public interface IDIBPartMasterService
    {
    }
}
