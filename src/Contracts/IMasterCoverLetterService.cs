namespace PeldaTec.Contracts
{
    public interface IMasterCoverLetterService
    {
    }
}
