namespace PeldaTec.Contracts
{
    public interface IMasterGSTTermsService
    {
    }
}
