namespace PeldaTec.Contracts
{
    public interface IMasterSalesOfficeService
    {
    }
}
