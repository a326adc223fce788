namespace PeldaTec.Contracts
{
    public interface IMasterCurrencyService
    {
    }
}
