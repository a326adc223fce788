using PeldaTec.Entities.Common;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldaTec.Entities.Models
{
    /// <summary>
    /// A drive flow: a piece of work (its subject and order number) sent to an employee of a branch's sub-department
    /// (WaitingUserId, a MasterEmployee id, as FlowCreatorId is), with its status, attachments and the module of the
    /// document it was converted from (MasterModuleId). Its approval (SeedingApprovalStatusValue) goes through the shared flow.
    /// </summary>
    public class DriveFlowHeader : BaseMasterEntity
    {
        public string DocumentNo { get; set; }
        /// <summary>The flow's number as the notifications and conversion history name it.</summary>
        [NotMapped]
        public string FlowNumberId { get => DocumentNo; set => DocumentNo = value; }
        public string Subject { get; set; }
        public string OrderNumber { get; set; }
        public string Comment { get; set; }
        public string FlowEmailBody { get; set; }
        public bool IsEmailToFlow { get; set; }
        public int? MasterModuleId { get; set; }
        public int? MasterStatusId { get; set; }
        public MasterStatus MasterStatus { get; set; }
        public int? MasterBranchId { get; set; }
        public MasterBranch MasterBranch { get; set; }
        public int? MasterDepartmentId { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public MasterSubDepartment MasterSubDepartment { get; set; }
        public int? FlowCreatorId { get; set; }
        public MasterEmployee FlowCreator { get; set; }
        public int? WaitingUserId { get; set; }
        public MasterEmployee WaitingUser { get; set; }
        public DateTime? WaitingFromDate { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        /// <summary>Whom the flow is with, as its mails name it.</summary>
        public string CurrentAssignedToText { get; set; }
        public List<DriveFlowAttachment> Attachments { get; set; }
    }

    public class DriveFlowAttachment : DocumentAttachment
    {
        public int DriveFlowHeaderId { get; set; }
        public DateTime? CreatedDate { get; set; }
    }

    /// <summary>
    /// A step of a flow's conversion: the document of module ModuleName (FromConvertedId) that became the flow
    /// (ToConvertedId, FlowNumberId), or a flow made or handed on (FlowHeaderId) to the user Assigned_User_Number.
    /// </summary>
    public class DriveFlowConversionHistory
    {
        public int Id { get; set; }
        public int? FlowHeaderId { get; set; }
        public string FlowNumberId { get; set; }
        public string ModuleName { get; set; }
        public int FromConvertedId { get; set; }
        public int? ToConvertedId { get; set; }
        public int? Assigned_User_Number { get; set; }
        public bool IsFlowStatus { get; set; }
        public bool IsDT { get; set; }
        public int? CreatedBy { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime CreatedDate { get; set; } = DateTime.Now;
    }

    /// <summary>Work handed to an employee (MasterEmployeeId): a flow, or a COPS order (ConversionId) to be made a flow.</summary>
    public class DriveFlowWorkAssign
    {
        public int Id { get; set; }
        public int? DriveFlowHeaderId { get; set; }
        public int? ConversionId { get; set; }
        public int MasterEmployeeId { get; set; }
        public MasterEmployee MasterEmployee { get; set; }
        public string Remarks { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A reminder of a flow for its creator, on a date at a time slot ("hh:mm tt"); sent once.</summary>
    public class DriveFlowReminder : BaseMasterEntity
    {
        public int DriveFlowHeaderId { get; set; }
        public DriveFlowHeader DriveFlowHeader { get; set; }
        public DateTime Date { get; set; }
        public string TimeSlot { get; set; }
        public string Message { get; set; }
        public bool IsReminderSent { get; set; }
    }
}
