using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MasterCoverLetterService : IMasterCoverLetterService
    {
    }
}
