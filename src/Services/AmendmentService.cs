using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class AmendmentService : IAmendmentService
    {
    }
}
