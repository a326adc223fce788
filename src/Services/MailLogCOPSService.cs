using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MailLogCOPSService : IMailLogCOPSService
    {
    }
}
