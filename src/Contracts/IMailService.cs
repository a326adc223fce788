using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMailService
    {
        /// <summary>
        /// Sends the mail, with its attachments, through the SMTP server of the settings.
        /// </summary>
        Task SendEmailAsync(MailRequest mailRequest, MailSettingsVM mailSettings, MailRequestBody mailRequestBody);
        /// <summary>Sends the mail through the SMTP server of AppSettings.</summary>
        Task SendEmailAsync(MailRequest mailRequest);
    }
}
