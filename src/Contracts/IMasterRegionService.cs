namespace PeldaTec.Contracts
{
    public interface IMasterRegionService
    {
    }
}
