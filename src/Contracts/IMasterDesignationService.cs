namespace PeldaTec.Contracts
{
    public interface IMasterDesignationService
    {
    }
}
