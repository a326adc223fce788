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
        /// <summary>A complaint is sent to its administrator, or closed.</summary>
        CREATE,
        CLOSE
    }

    /// <summary>Where a document's approval stands.</summary>
    public enum ApprovalStatus
    {
        Waiting,
        Approved,
        Rejected,
        SendBack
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
