namespace PeldaTec.Contracts
{
    public interface IMasterTaxClassService
    {
    }
}
