using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Services.Common;

namespace PeldaTec.Services
{
    public class ConfigureEmailTemplateService : RecordService<ConfigureEmailTemplate>, IConfigureEmailTemplateService
    {
        public ConfigureEmailTemplateService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public Task<bool> IsTemplateActive(string moduleText, string templateName)
        {
            // Matches the module by name, while Template matches by ModulesId. An inactive
            // template counts as absent.
            return Task.FromResult(_repository.Query().Any(x => x.Modules.Name == moduleText && x.Name == templateName && x.IsActive));
        }

        public Task<string> GetSubjectByModuleId(MailRequestBody mailRequestBody)
        {
            return Task.FromResult(Fill(Template(mailRequestBody)?.Subject, mailRequestBody));
        }

        public Task<string> GetBodyByModuleId(MailRequestBody mailRequestBody)
        {
            return Task.FromResult(Fill(Template(mailRequestBody)?.Body, mailRequestBody));
        }

        public Task<ConfigureEmailTemplate> GetByCode(string code)
        {
            // Looks up by name across all modules, and the first active match wins.
            return Task.FromResult(_repository.Find(x => x.Name == code && x.IsActive));
        }

        public MailRequest Create(EmailAddress to, string documentNo, ConfigureEmailTemplate template, string name = null)
        {
            var body = new MailRequestBody { DocNo = documentNo, LoggedInUser = name };
            // Only DocNo and LoggedInUser are set in the body used to fill the template.
            return new MailRequest { ToEmail = to?.Address, Subject = Fill(template?.Subject, body), Body = Fill(template?.Body, body) };
        }

        private ConfigureEmailTemplate Template(MailRequestBody body)
        {
            // IsActive is not checked here, so subject and body come from an inactive template as
            // well.
            return _repository.Find(x => x.ModulesId == body.ModuleId && x.Name == body.EmailTEmplateName);
        }

        /// <summary>
        /// Puts the value of each field of the body in place of its {Field} in the text.
        /// </summary>
        private static string Fill(string text, MailRequestBody body)
        {
            foreach (var property in typeof(MailRequestBody).GetProperties())
            {
                // A null field value removes its placeholder, and null text stays null. Names are
                // case-sensitive: {DocNo} is filled, {docno} is not.
                text = text?.Replace("{" + property.Name + "}", property.GetValue(body)?.ToString());
            }
            return text;
        }
    }
}
