namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// A user's notifications counted by sub-module: COPS, PP Quotation, SD Quotation, Disassembly,
    /// FOC, Drive Flow, Complaint, Customer Master Type and Customer Payment Type.
    /// </summary>
    public class NotificationCountVM
    {
        public int CopsCount { get; set; }
        public int PPQuotationCount { get; set; }
        public int SDQuotationCount { get; set; }
        public int DisassemblyApprovalCount { get; set; }
        public int FocApprovalCount { get; set; }
        public int DriveflowCount { get; set; }
        public int ComplaintCount { get; set; }
        public int CustomerMasterTypeApprovalCount { get; set; }
        public int CustomerPaymentTypeApprovalCount { get; set; }
    }
}
