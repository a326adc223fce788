namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// Email and Notification Templates
    /// </summary>
    public static class EmailTemplates
    {
        /// <summary>
        /// No Email id for unregisterd user
        /// </summary>
        public const string CopsNotCreated = "Cops creation failed, unregistered email";
        /// <summary>
        /// NotRegisterUser
        /// </summary>
        public const string NotRegisterUser = "NotRegisterUser";
        /// <summary>
        /// In Case of COPS Created
        /// </summary>
        public const string CopsCreate = "CopsCreate";
        /// <summary>
        /// In Case of COPS Updated
        /// </summary>
        public const string CopsUpdate = "CopsUpdate";
        /// <summary>
        /// In Case of COPS Accepted
        /// </summary>
        public const string CopsAccept = "CopsAccept";
        /// <summary>
        /// In Case of Flow Created
        /// </summary>
        public const string FlowCreate = "FlowCreate";
        /// <summary>
        /// In Case of Flow updated
        /// </summary>
        public const string FlowUpdate = "FlowUpdate";
        /// <summary>
        /// In Case of Pending Flow
        /// </summary>
        public const string PendingFlow = "PendingFlow";
        /// <summary>
        /// Complaint Created
        /// </summary>
        public const string ComplaintCreate = "ComplaintCreate";
        /// <summary>
        /// In Case of Complaint Updated
        /// </summary>
        public const string ComplaintUpdate = "ComplaintUpdate";
        /// <summary>
        /// In Case of Complaint Completed
        /// </summary>
        public const string ComplaintComplete = "ComplaintComplete";
        /// <summary>
        /// In Case of Complaint Closed
        /// </summary>
        public const string ComplaintClosed = "ComplaintClosed";
        /// <summary>
        /// In Case of Complaint Sent
        /// </summary>
        public const string ComplaintSent = "ComplaintSent";
        /// <summary>
        /// In Case of COPS to flow conversion 
        /// </summary>
        public const string CopsConvertToFlow = "CopsConvertToFlow";
        /// <summary>
        /// In Case of COPS Transfer to Same department
        /// </summary>
        public const string CopsTransfer = "CopsTransfer";
        /// <summary>
        /// In Case of COPS Approval
        /// </summary>
        public const string CopsApprove = "CopsApprove";
        /// <summary>
        /// In Case of COPS Close
        /// </summary>
        public const string CopsClosed = "CopsClosed";
        /// <summary>
        /// In Case of Flow Reopen
        /// </summary>
        public const string FlowReopen = "FlowReopen";
        /// <summary>
        /// In Case of Flow Transfer to Same department
        /// </summary>
        public const string FlowTransfer = "FlowTransfer";
        /// <summary>
        /// In Case of Quotation Created
        /// </summary>
        public const string QuotationCreate = "QuotationCreate";
        /// <summary>
        /// In Case of Quotation Updated
        /// </summary>
        public const string QuotationUpdate = "QuotationUpdate";
        /// <summary>
        /// In Case of Quotation Approved
        /// </summary>
        public const string QuotationApprove = "QuotationApprove";
        /// <summary>
        /// In Case of Quotation Rejected
        /// </summary>
        public const string QuotationReject = "QuotationReject";
        /// <summary>
        /// In Case of Quotation Closed
        /// </summary>
        public const string QuotationClose = "QuotationClose";
        /// <summary>
        /// In Case of Quotation Converted to COPS
        /// </summary>
        public const string QuotationConvertToCops = "QuotationConvertToCops";
        /// <summary>
        /// In Case of Quotation Pending Approval
        /// </summary>
        public const string QuotatoionPendingApproval = "QuotatoionPendingApproval";
        /// <summary>
        /// In Case of Amendment Created
        /// </summary>
        public const string AmendmentCreate = "AmendmentCreate";
        /// <summary>
        /// In Case of Amendment Updated
        /// </summary>
        public const string AmendmentUpdate = "AmendmentUpdate";
        /// <summary>
        /// In Case of Amendment converted to Flow
        /// </summary>
        public const string AmendmentConvertToFlow = "AmendmentConvertToFlow";
        /// <summary>
        /// In Case of Disassembly Created
        /// </summary>
        public const string DisassemblyCreate = "DisassemblyCreate";
        /// <summary>
        /// In Case of Disassembly Updated
        /// </summary>
        public const string DisassemblyUpdate = "DisassemblyUpdate";
        /// <summary>
        /// In Case of Disassembly Approved
        /// </summary>
        public const string DisassemblyApprove = "DisassemblyApprove";
        /// <summary>
        /// In case of Disassebmbly Rejected
        /// </summary>
        public const string DisassemblyReject = "DisassemblyReject";
        /// <summary>
        /// In Case of Disassembly converted to Flow
        /// </summary>
        public const string DisassemblyConvertToFlow = "DisassemblyConvertToFlow";
        /// <summary>
        /// In Case of Disassembly Pending
        /// </summary>
        public const string DisassemblyPendingApproval = "DisassemblyPendingApproval";
        /// <summary>
        /// In case of Customer created
        /// </summary>
        public const string CustomerCreate = "CustomerCreate";
        /// <summary>
        /// In Case of Customer Updated
        /// </summary>
        public const string CustomerUpdate = "CustomerUpdate";
        /// <summary>
        /// In Case of Customer Approved
        /// </summary>
        public const string CustomerApprove = "CustomerApprove";
        /// <summary>
        /// In Case of Customer Rejected
        /// </summary>
        public const string CustomerReject = "CustomerReject";
        /// <summary>
        /// These three payment-customer keys sit beside the customer keys but use their own values,
        /// so they select separate templates.
        /// </summary>
        public const string PaymentCustomerCreate = "PaymentCustomerCreate";
        public const string PaymentCustomerReject = "PaymentCustomerReject";
        public const string PaymentCustomerApprove = "PaymentCustomerApprove";
        /// <summary>
        /// In case of FOC Created
        /// </summary>
        public const string FOCCreate = "FOCCreate";
        /// <summary>
        /// In Case of FOC Updated
        /// </summary>
        public const string FOCUpdate = "FOCUpdate";
        /// <summary>
        /// In Case of FOC Approved
        /// </summary>
        public const string FOCApprove = "FOCApprove";
        /// <summary>
        /// In Case of FOC Rejected
        /// </summary>
        public const string FOCReject = "FOCReject";
        /// <summary>
        /// In Case of FOC converted to Flow
        /// </summary>
        public const string FOCConvertToFlow = "FOCConvertToFlow";
        /// <summary>
        /// In Case of FOC Pending Approval
        /// </summary>
        public const string FOCPendingApproval = "FOCPendingApproval";
        /// <summary>
        /// In Case of mapping of Location to Flow department
        /// </summary>
        public const string MapDriveFlowEmployee = "MapDriveFlowEmployee";
        /// <summary>
        /// In Case of Indian LINK File
        /// </summary>
        public const string IndianLinkFile = "IndianLinkFile";
        /// <summary>
        /// In Case of Indian LINK URL
        /// </summary>
        public const string IndianLinkURL = "IndianLinkURL";
        /// <summary>
        /// In Case of Global LINK File
        /// </summary>
        public const string GlobalLinkFile = "GlobalLinkFile";
        /// <summary>
        /// In Case of Global LINK URL
        /// </summary>
        public const string GlobalLinkURL = "GlobalLinkURL";
        /// <summary>
        /// In Case of MarQ
        /// </summary>
        public const string MarQ = "MarQ";
        /// <summary>
        /// WhatsApp Group Notification
        /// </summary>
        public const string GroupNotification = "GroupNotification";
        /// <summary>
        /// In Case of Subject already existing
        /// </summary>
        public const string SubjectExist = "SubjectExist";

        /// <summary>
        /// The key for flow reminders. Its value equals its member name, as with the other keys in
        /// this class.
        /// </summary>
        public const string FlowReminder = "FlowReminder";
    }
}
