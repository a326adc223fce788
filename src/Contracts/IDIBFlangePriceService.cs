namespace PeldaTec.Contracts
{
    public interface IDIBFlangePriceService
    {
    }
}
