namespace PeldaTec.Contracts
{
    public interface IMasterCityService
    {
    }
}
