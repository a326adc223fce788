namespace PeldaTec.Contracts
{
    public interface IMasterNatureRootCauseService
    {
    }
}
