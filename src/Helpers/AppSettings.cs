namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// The AppSettings section of appsettings.json.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Each property binds from the configuration key of the same name, matched without regard
        /// to case. Renaming a property means renaming its key in appsettings.json. SecretKey
        /// through Audience match the fields of TokenDependencyVM.
        /// </summary>
        public string SecretKey { get; set; }
        public int Duration { get; set; }
        public string Issuer { get; set; }
        public string Audience { get; set; }
        public string AdminRoleText { get; set; }
        public string DefaultPassword { get; set; }
        public int DefaultPageSize { get; set; }
        public string FilePath { get; set; }
        public string VirtualPath { get; set; }
        public string UserProfilePhotoFolderName { get; set; }
        public bool LDAPVerification { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string SenderEmail { get; set; }
        /// <summary>
        /// A long, so a limit above int.MaxValue still fits.
        /// </summary>
        public long AttachmentSize { get; set; }
        public string DomainVerify { get; set; }
        public string ServerPath { get; set; }
        public string ModuleMasterText { get; set; }
        public string ModuleComplaintText { get; set; }
        public string ModuleQuotationText { get; set; }
        public string ModuleCOPSText { get; set; }
        public string ModuleFlowText { get; set; }
        public string ModuleCustomerText { get; set; }
        public string ModuleDisassemblyText { get; set; }
        public string ModuleAmendmentText { get; set; }
        public string ModuleFOCText { get; set; }
        public string LinkFolderName { get; set; }
        public string ConfigureContentPathFolderName { get; set; }
        public string CustomerFolderName { get; set; }
        public string CustomerMasterExcelFile { get; set; }
        public string AmendmentFolderName { get; set; }
        public bool IsSendEmailToCreator { get; set; }
        public string NextUserNotAssignedMessage { get; set; }
        public string CreatedEmailSubject { get; set; }
        public string FOCFolderName { get; set; }
        public string UpdatedEmailSubject { get; set; }
        public string DisassemblyFolderName { get; set; }
        /// <summary>A document that has waited longer than this many days is mailed about.</summary>
        public int PendingAprovalNotificationInDays { get; set; }
        public string ComplaintDraftStatusCode { get; set; }
        public string ComplaintInprogressStatusCode { get; set; }
        public string ComplaintRedirectStatusCode { get; set; }
        public string ComplaintPopupStatusCode { get; set; }
        public string ApprovalRejectValue { get; set; }
        public string ApprovalRequestorNoticeCode { get; set; }
        public string ApprovalMailNoticeCode { get; set; }
        public string ComplaintFolderName { get; set; }
        public string ComplaintPDFFolderName { get; set; }
        public string QuotationFolderName { get; set; }
        public string CopsFolderName { get; set; }
        public string FlowConversionFolderName { get; set; }
        public string ZipPath { get; set; }
        public string DriveFlowFolderName { get; set; }
        /// <summary>A flow that has waited longer than this many days is pending: marked in the lists and mailed about.</summary>
        public int PendingFlowNotificationInDays { get; set; }
    }
}
