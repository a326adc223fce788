namespace PeldaTec.Contracts
{
    public interface ISeedingLinkTypeService
    {
    }
}
