using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class MailService : IMailService
    {
    }
}
