using PeldaTec.Entities.Common;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services.Common
{
    /// <summary>One approval of a document: where it stands (an ApprovalStatus) and the employee it waits for.</summary>
    public class ApprovalStep
    {
        public string Status { get; set; }
        public int? WaitingEmployeeId { get; set; }
    }

    /// <summary>
    /// The approval flow that documents share. An approval that waits can be approved (it goes on to the next
    /// employee where one is named, else it is approved), rejected, or sent back to its creator; the answer
    /// names the employee to mail, whom the document's history row records as its receiver.
    /// </summary>
    public static class ApprovalFlow
    {
        public static ApprovalResponseVM Apply(ApprovalStep step, string seedingApprovalEventValue, int? creatorId, int? nextEmployeeId = null)
        {
            var result = new ApprovalResponseVM { SeedingApprovalEventValue = seedingApprovalEventValue, DocumentCreatorId = creatorId };
            if (step.Status != ApprovalStatus.Waiting.ToString() || !Enum.TryParse(seedingApprovalEventValue, out ApprovalEvent done)
                || !new[] { ApprovalEvent.Approval, ApprovalEvent.Approved, ApprovalEvent.Rejection, ApprovalEvent.SendBack }.Contains(done))
            {
                result.Message = "Nothing waits for this approval";
                return result;
            }
            bool approval = done == ApprovalEvent.Approval || done == ApprovalEvent.Approved;
            (ApprovalStatus status, int? waiting, int? receiver, result.Message) = approval && nextEmployeeId != null
                ? (ApprovalStatus.Waiting, nextEmployeeId, nextEmployeeId, "Approved and sent on")
                : approval ? (ApprovalStatus.Approved, null, creatorId, "Approved successfully")
                : done == ApprovalEvent.Rejection ? (ApprovalStatus.Rejected, (int?)null, creatorId, "Rejected successfully")
                : (ApprovalStatus.SendBack, creatorId, creatorId, "Sent back successfully");
            step.Status = result.SeedingApprovalStatusValue = status.ToString();
            step.WaitingEmployeeId = result.WaitingEmployeeId = waiting;
            if (receiver != null)
            {
                result.ToEmployeeIdList.Add(new ApprovalToEmployeeVM { ToEmployeeId = receiver.Value });
            }
            result.IsEventCompleted = true;
            return result;
        }
    }
}
