namespace PeldaTec.Contracts
{
    public interface IPerformaInvoiceHeaderService
    {
    }
}
