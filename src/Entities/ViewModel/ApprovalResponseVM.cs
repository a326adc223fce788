using System.Collections.Generic;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// What became of an approval step: whether it was done, where the document stands, whom it waits for now and
    /// whom to mail about it.
    /// </summary>
    public class ApprovalResponseVM
    {
        public bool IsEventCompleted { get; set; }
        public string Message { get; set; }
        public string SeedingApprovalEventValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public string DocumentNumber { get; set; }
        public int? DocumentCreatorId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public List<ApprovalToEmployeeVM> ToEmployeeIdList { get; set; } = new List<ApprovalToEmployeeVM>();
        /// <summary>A customer's: whom its payment terms' approval waits for, and its name.</summary>
        public int? PaymentTypeWaitingEmployeeId { get; set; }
        public string CustomerName { get; set; }
    }

    public class ApprovalToEmployeeVM
    {
        public int ToEmployeeId { get; set; }
    }

    /// <summary>What an approver does to a document (an ApprovalEvent), with remarks.</summary>
    public class ApprovalEventVM
    {
        public string SeedingApprovalEventValue { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>A row of a document's approval history, with the names of the employees.</summary>
    public class ViewApprovalHistoryVM
    {
        public string SeedingApprovalEventValue { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public string CustomerAprovalTypeValue { get; set; }
        public string FromEmployee { get; set; }
        public string ToEmployee { get; set; }
        public string Remarks { get; set; }
        public string CreatedDate { get; set; }
    }

    /// <summary>A stored attachment; FilePath is under AppSettings:FilePath (lists give it under VirtualPath).</summary>
    public class ViewAttachmentVM
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
