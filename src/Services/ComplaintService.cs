using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class ComplaintService : IComplaintService
    {
    }
}
