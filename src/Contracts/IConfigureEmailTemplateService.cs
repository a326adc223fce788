using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IConfigureEmailTemplateService
    {
        /// <summary>Whether the module (by its name) has the template, active.</summary>
        Task<bool> IsTemplateActive(string moduleText, string templateName);
        /// <summary>The subject of the body's template (ModuleId, EmailTEmplateName), filled with the body's fields.</summary>
        Task<string> GetSubjectByModuleId(MailRequestBody mailRequestBody);
        /// <summary>The text of the body's template, filled with the body's fields.</summary>
        Task<string> GetBodyByModuleId(MailRequestBody mailRequestBody);
        /// <summary>The active template of that name.</summary>
        Task<ConfigureEmailTemplate> GetByCode(string code);
        /// <summary>The template's mail to the address, about the document, filled with its number and the name given (LoggedInUser).</summary>
        MailRequest Create(EmailAddress to, string documentNo, ConfigureEmailTemplate template, string name = null);
    }
}
