namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// The subject and body of one kind of mail of a module; {Field} in either stands for that
    /// field of the MailRequestBody.
    /// </summary>
    public class ConfigureEmailTemplate
    {
        public int Id { get; set; }
        public int ModulesId { get; set; }
        public Modules Modules { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsActive { get; set; }
    }

    public class MailRequest
    {
        /// <summary>One address, or several separated by commas or semicolons.</summary>
        public string ToEmail { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<IFormFile> Attachments { get; set; }
    }

    public class GroupMailRequest
    {
        public List<int> MasterEmployeeIds { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>
    /// What a mail template is filled with, and which template it is.
    /// </summary>
    public class MailRequestBody
    {
        public int ModuleId { get; set; }
        public string EmailTEmplateName { get; set; }
        public int? UserId { get; set; }
        public string DocNo { get; set; }
        public string ReceiverName { get; set; }
        public string UserName { get; set; }
        public string LoggedInUser { get; set; }
        public string FromEmail { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public string ServerPath { get; set; }
        public string Type { get; set; }
        public string LinkName { get; set; }
        public string LinkPath { get; set; }
        public string MarQName { get; set; }
        public string Status { get; set; }
        public string CustomerName { get; set; }
        public string OEFType { get; set; }
        public string OrderNO { get; set; }
        public string LocationLink { get; set; }
        public string LastComment { get; set; }
        public string WaitingUser { get; set; }
    }
}
