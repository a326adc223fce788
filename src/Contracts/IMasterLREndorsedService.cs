namespace PeldaTec.Contracts
{
    public interface IMasterLREndorsedService
    {
    }
}
