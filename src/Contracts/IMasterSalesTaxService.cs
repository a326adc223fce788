namespace PeldaTec.Contracts
{
    public interface IMasterSalesTaxService
    {
    }
}
