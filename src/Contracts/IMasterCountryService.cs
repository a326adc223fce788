namespace PeldaTec.Contracts
{
    public interface IMasterCountryService
    {
    }
}
