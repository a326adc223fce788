namespace PeldaTec.Contracts
{
    public interface IMasterTransporterTermsService
    {
    }
}
