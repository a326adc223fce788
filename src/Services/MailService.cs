using System.Net;
using System.Net.Mail;
using Microsoft.Extensions.Options;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.WebApi.Helpers;

namespace PeldaTec.Services
{
    public class MailService : IMailService
    {
        private readonly AppSettings _appSettings;

        public MailService(IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
        }

        /// <summary>
        /// Settings come from AppSettings, and with no body there is no reply-to address.
        /// </summary>
        public Task SendEmailAsync(MailRequest mailRequest)
        {
            return SendEmailAsync(mailRequest, new MailSettingsVM
            {
                Server = _appSettings.Server, Port = _appSettings.Port, SenderEmail = _appSettings.SenderEmail, UserName = _appSettings.UserName,
                Password = _appSettings.Password, AttachmentSize = _appSettings.AttachmentSize, DomainVerify = _appSettings.DomainVerify
            }, null);
        }

        /// <summary>
        /// Sends from SenderEmail (answers go to the body's FromEmail, where it has one) to each
        /// address of ToEmail; a mail without any address is not sent. Attachments go with it while
        /// their sizes together stay within AttachmentSize.
        /// </summary>
        public async Task SendEmailAsync(MailRequest mailRequest, MailSettingsVM mailSettings, MailRequestBody mailRequestBody)
        {
            // Commas and semicolons both split, entries are trimmed and blanks dropped, so " a@x ;
            // ;b@x" gives two addresses.
            string[] addresses = (mailRequest.ToEmail ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (addresses.Length == 0)
            {
                return;
            }
            // The body is always sent as HTML, and the sender is always SenderEmail, never
            // FromEmail.
            using var message = new MailMessage { From = new MailAddress(mailSettings.SenderEmail), Subject = mailRequest.Subject, Body = mailRequest.Body, IsBodyHtml = true };
            foreach (string address in addresses)
            {
                message.To.Add(address);
            }
            if (!string.IsNullOrEmpty(mailRequestBody?.FromEmail))
            {
                message.ReplyToList.Add(mailRequestBody.FromEmail);
            }
            long size = 0;
            foreach (var file in mailRequest.Attachments ?? new List<IFormFile>())
            {
                // The sum also counts files already skipped: with a limit of 10 and sizes 6, 5 and
                // 3, the sums run 6, 11 and 14, so only the first file goes.
                size += file.Length;
                if (size <= mailSettings.AttachmentSize)
                {
                    message.Attachments.Add(new Attachment(file.OpenReadStream(), file.FileName, file.ContentType));
                }
            }
            using var client = new SmtpClient(mailSettings.Server, mailSettings.Port);
            // Without a user name the client sends without credentials.
            if (!string.IsNullOrEmpty(mailSettings.UserName))
            {
                client.Credentials = new NetworkCredential(mailSettings.UserName, mailSettings.Password);
            }
            await client.SendMailAsync(message);
        }
    }
}
