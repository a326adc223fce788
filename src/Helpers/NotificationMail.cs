using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using System.Net;

namespace PeldaTec.WebApi.Helpers
{
    /// <summary>The notification mails of a document, whose view models name the class.</summary>
    public static class CommonServiceService<TViewVM, TCreateVM, TEditVM>
    {
        /// <summary>
        /// A mail to the employees: the subject, the title, the message (where &lt;&lt;User&gt;&gt; stands for the name of the
        /// employee of userEmail) and a table of the model's fields. Item2 sends it: hand both to JobManager.
        /// </summary>
        public static Task<(MailRequest, Func<MailRequest, Task>)> NotificationSendMail(IRepository<MasterEmployee> employees, IMailService mailService, string fromEmail,
            AppSettings appSettings, string subject, string title, string message, string userEmail, string moduleName, object model, int[] employeeIds,
            IConfigureEmailTemplateService configureEmailTemplateService, Notification notification)
        {
            string user = employees.Find(x => x.Email == userEmail)?.Name;
            var rows = model.GetType().GetProperties().Where(x => x.PropertyType == typeof(string) || x.PropertyType.IsValueType)
                .Select(x => $"<tr><td>{x.Name}</td><td>{WebUtility.HtmlEncode(Convert.ToString(x.GetValue(model)))}</td></tr>");
            var mail = new MailRequest
            {
                ToEmail = string.Join(",", employees.FindAll(x => employeeIds.Contains(x.Id)).Select(x => x.Email)),
                Subject = subject,
                Body = $"<h3>{title}</h3><p>{WebUtility.HtmlEncode(message.Replace("<<User>>", user))}</p><table>{string.Concat(rows)}</table>"
            };
            return Task.FromResult<(MailRequest, Func<MailRequest, Task>)>((mail, mailService.SendEmailAsync));
        }
    }

    /// <summary>
    /// Runs the jobs that the controllers hand it. No job server runs here: a job runs at once, within the request
    /// ("InternalMode"), and leaves nothing to delete.
    /// </summary>
    public class JobManager
    {
        public static JobManager Instance { get; } = new JobManager();

        public string CreateBackGroundJob(string jobName, MailRequest mail, Func<MailRequest, Task> job)
        {
            job(mail).GetAwaiter().GetResult();
            return "InternalMode";
        }

        public Task DeleteBackGroundJob(string jobId) => Task.CompletedTask;
    }
}
