namespace PeldaTec.Entities.ViewModel
{
    public class MailSettingsVM
    {
        public string Server { get; set; }
        /// <summary>
        /// Port and AttachmentSize are value types and read 0 when not supplied.
        /// </summary>
        public int Port { get; set; }
        public string SenderEmail { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public long AttachmentSize { get; set; }
        public string DomainVerify { get; set; }
    }
}
