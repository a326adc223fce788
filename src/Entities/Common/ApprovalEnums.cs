namespace PeldaTec.Entities.Common
{
    /// <summary>
    /// What an approver does to a document that waits for them; Approved is what ChangeApprovalStatus is sent for an approval.
    /// </summary>
    public enum ApprovalEvent
    {
        Approval,
        Rejection,
        SendBack,
        Approved,
        /// <summary>An FOC's approval and rejection.</summary>
        ToApprove,
        ToReject,
        /// <summary>A disassembly report handed on: submitted by its creator, or approved.</summary>
        Submit,
        /// <summary>A disassembly report sent back to its creator.</summary>
        Forward,
        /// <summary>A complaint is sent to its administrator, or closed.</summary>
        CREATE,
        CLOSE,
        /// <summary>A quotation's: its creator sends it for approval (Approve) or closes it (Reject); an approver
        /// rejects one quotation type (Rejected); its owner marks an approved one as quoted (Quoted).</summary>
        Approve,
        Reject,
        Rejected,
        Quoted,
        /// <summary>A COPS order is closed.</summary>
        Closed
    }

    /// <summary>Where a document's approval stands.</summary>
    public enum ApprovalStatus
    {
        Waiting,
        Approved,
        Rejected,
        SendBack,
        /// <summary>Approved by the last approver of a disassembly report.</summary>
        Completed,
        /// <summary>A quotation's: its last approver approved it; it was edited; it was closed.</summary>
        Finalized,
        Updated,
        Closed
    }

    /// <summary>
    /// The two approvals of a customer: the customer master (Customer, with its form CustomerMaster) and its payment
    /// terms (Payment, with the credit approval form CustomerCreditApproval).
    /// </summary>
    public enum CustomerAprovalType
    {
        Customer,
        Payment,
        CustomerMaster,
        CustomerCreditApproval
    }

    /// <summary>The modules by the ids their mail templates are kept under.</summary>
    public enum Module
    {
        MasterCustomer = 5,
        COMPLAINT = 4
    }
}
