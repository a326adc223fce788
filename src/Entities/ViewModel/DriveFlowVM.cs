using PeldaTec.Entities.Models;
using System.ComponentModel.DataAnnotations;

namespace PeldaTec.Entities.ViewModel
{
    /// <summary>
    /// A new drive flow: one flow for each order number of OrderNoList, sent to ToUserId (a MasterEmployee id), else to the
    /// default employee mapped to its branch and sub-department. ModuleName and ConvertedId name the document it is
    /// converted from; IsEmailToFlow, whether its mails go out (FlowEmailBody, where given, is their body).
    /// </summary>
    public class CreateDriveFlowHeaderVM
    {
        [Required]
        public string Subject { get; set; }
        public string Comment { get; set; }
        public string FlowEmailBody { get; set; }
        public string OrderNumber { get; set; }
        public List<string> OrderNoList { get; set; }
        public bool IsEmailToFlow { get; set; }
        public string ModuleName { get; set; }
        public int? ConvertedId { get; set; }
        public int? ToUserId { get; set; }
        public int? MasterStatusId { get; set; }
        public int? MasterBranchId { get; set; }
        public int? MasterDepartmentId { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public List<DriveFlowAttachmentModelVM> DriveFlowAttachmentList { get; set; }
    }

    public class EditDriveFlowHeaderVM : CreateDriveFlowHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public bool? IsForceEdit { get; set; }
    }

    /// <summary>An attachment as an add or edit sends it: a file, or the path of a stored one (under VirtualPath).</summary>
    public class DriveFlowAttachmentModelVM : AttachmentModelVM
    {
    }

    /// <summary>An attachment stored for a flow; FilePath is under AppSettings:FilePath.</summary>
    public class DriveFlowAttachmentVM : StoredAttachmentVM
    {
    }

    public class ViewDriveFlowAttachmentVM : DriveFlowAttachmentVM
    {
        public int Id { get; set; }
    }

    /// <summary>A flow as an add or edit leaves it.</summary>
    public class DriveFlowHeaderVM
    {
        public int Id { get; set; }
        public string DocumentNo { get; set; }
        public string Subject { get; set; }
        public string OrderNumber { get; set; }
        public string Comment { get; set; }
        public bool IsEmailToFlow { get; set; }
        public int? MasterModuleId { get; set; }
        public int? WaitingUserId { get; set; }
        public int? CreatedBy { get; set; }
    }

    /// <summary>A flow in the lists, with the names of what it points at; IsPending: it has waited longer than the set days.</summary>
    public class ViewDriveFlowHeaderVM : DriveFlowHeaderVM
    {
        public string FlowEmailBody { get; set; }
        public int? MasterStatusId { get; set; }
        public string MasterStatusName { get; set; }
        public int? MasterBranchId { get; set; }
        public string MasterBranchName { get; set; }
        public int? MasterDepartmentId { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public string MasterSubDepartmentName { get; set; }
        public int? FlowCreatorId { get; set; }
        public string FlowCreatorName { get; set; }
        public string WaitingUserName { get; set; }
        public string SeedingApprovalStatusValue { get; set; }
        public string CurrentAssignedToText { get; set; }
        public bool IsPending { get; set; }
        public bool IsActive { get; set; }
        public int? EditingBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<ViewDriveFlowAttachmentVM> Attachments { get; set; }
    }

    public class ViewDriveFlowHeaderByIdVM : ViewDriveFlowHeaderVM
    {
        public string FlowNumberId { get => DocumentNo; set => DocumentNo = value; }
        public bool IsChangeInFlow { get; set; }
    }

    /// <summary>Each field given narrows the list (the subject and order number: contain it).</summary>
    public class ViewFlowByFilterVM
    {
        public string DocumentNo { get; set; }
        public string Subject { get; set; }
        public string OrderNumber { get; set; }
        public int? MasterStatusId { get; set; }
    }

    /// <summary>
    /// Work handed to an employee (MasterEmployeeId): the flows DriveFlowHeaderIds (WorkAssigned), or the COPS order
    /// ConversionId to be made a flow (WorkAssign). The list of assignments reads SearchString, DateTime, and
    /// PageNumber pages of OffsetValue rows.
    /// </summary>
    public class WorkAssignVM
    {
        public int MasterEmployeeId { get; set; }
        public List<int> DriveFlowHeaderIds { get; set; }
        public int ConversionId { get; set; }
        public string Remarks { get; set; }
        public string SearchString { get; set; }
        public int? OffsetValue { get; set; }
        public int PageNumber { get; set; }
        public DateTime? DateTime { get; set; }
    }

    public class ViewWorkAssignVM
    {
        public int Id { get; set; }
        public int? DriveFlowHeaderId { get; set; }
        public int? ConversionId { get; set; }
        public int MasterEmployeeId { get; set; }
        public string MasterEmployeeName { get; set; }
        public string Remarks { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A COPS order's order number, and which of its attachments go with it to a flow.</summary>
    public class GetCopsOderNoVM
    {
        public int Id { get; set; }
        public string OrderNumber { get; set; }
        public List<int> AttachmentIds { get; set; } = new List<int>();
    }

    /// <summary>A document's data for a new flow, with its attachments (its PDF among them) and the employees it goes from and to.</summary>
    public class ConversionToFlow
    {
        public int ConvertedId { get; set; }
        public string DocumentNo { get; set; }
        public string Subject { get; set; }
        public List<string> OrderNoList { get; set; }
        public int? FromEmployeeId { get; set; }
        public int? ToEmployeeId { get; set; }
        public List<AttachmentToFlowVM> Attachments { get; set; } = new List<AttachmentToFlowVM>();
        public List<DetailToFlowVM> Detail { get; set; }
    }

    public class DetailToFlowVM
    {
    }

    /// <summary>What a drive flow's notification mail shows.</summary>
    public class DriveFlowSendMailVM
    {
        public int Id { get; set; }
        public string FlowStatus { get; set; }
        public string OrderNumber { get; set; }
        public string Location { get; set; }
        public string Department { get; set; }
        public string CreatedDateText { get; set; }
        public List<DriveFlowAttachment> AttachmentList { get; set; }
    }

    public class CreateDriveFlowReminderVM
    {
        public int DriveFlowHeaderId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>"hh:mm tt", e.g. "02:30 PM".</summary>
        [Required]
        public string TimeSlot { get; set; }
        public string Message { get; set; }
    }

    /// <summary>A reminder with its flow's number and subject.</summary>
    public class ViewDriveFlowReminderVM : CreateDriveFlowReminderVM
    {
        public int Id { get; set; }
        public bool IsReminderSent { get; set; }
        public int? CreatedBy { get; set; }
        public string FlowNumber { get; set; }
        public string FlowSubject { get; set; }
    }

    /// <summary>A mail about a flow's reminder to the employee it waits for.</summary>
    public class FlowReminderNotificationVM
    {
        public string Email { get; set; }
        public string ReceiverName { get; set; }
        public string DocNo { get; set; }
        public string Subject { get; set; }
        public string LastComment { get; set; }
    }
}
