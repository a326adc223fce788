using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>Drive flows; a user id, where given, narrows a list to the flows its employee made or waits for.</summary>
    public interface IDriveFlowService : IBaseService<DriveFlowHeader>
    {
        Task<List<ViewDriveFlowHeaderVM>> GetAllData(int pendingDays, int? userId);
        Task<PaginationResult<ViewDriveFlowHeaderVM>> GetAllDataByPagination(int pendingDays, int pageNumber, int pageSize, int? userId, bool? isInbox);
        Task<List<ViewDriveFlowHeaderVM>> GetByFilter(ViewFlowByFilterVM filter, int pendingDays, int? userId);
        Task<PaginationResult<ViewDriveFlowHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewFlowByFilterVM filter, int pendingDays, int? userId);
        /// <summary>With editedBy, the flow is marked as being edited by that user.</summary>
        Task<ViewDriveFlowHeaderByIdVM> GetDataById(int id, int? editedBy = null, bool isView = false);
        Task<List<ViewDriveFlowAttachmentVM>> GetAttachment(int headerId);
        Task<bool> DeleteAttachmentById(int id);
        /// <summary>The employees mapped to drive flow for the branch and sub-department.</summary>
        Task<List<MappingDriveFlowEmployeeVM>> GetEmployee(int branchId, int subDepartmentId);
        /// <summary>Adds the flow numbered documentNo (saved by Save).</summary>
        Task<DriveFlowHeaderVM> Create(CreateDriveFlowHeaderVM createVM, List<DriveFlowAttachmentVM> attachments, string documentNo, int? userId);
        /// <summary>Adds the flow with the next number and its files, saved; its id comes back.</summary>
        Task<int> Add(CreateDriveFlowHeaderVM createVM, int userId);
        Task<DriveFlowHeaderVM> Modify(EditDriveFlowHeaderVM editVM, List<DriveFlowAttachmentVM> attachments, int? userId, ViewDriveFlowHeaderByIdVM existing);
        /// <summary>Saves whom the flow is with (CurrentAssignedToText), with the changes waiting to be saved.</summary>
        Task ModifyFB(DriveFlowHeader header);
        Task ConvertToFlowHistory(string documentNo, string moduleName, int? convertedId);
        /// <summary>Makes a flow of the COPS order's order numbers not yet in a flow, for the employee the order was assigned to; its id comes back.</summary>
        Task<int> ConvertCopsToFlow(int copsId, int userId);
        Task WorkAssign(WorkAssignVM workAssignVM, int userId);
        Task<List<ViewWorkAssignVM>> WorkAssign(string searchString, int pageSize, int pageNumber, DateTime? date);
        /// <summary>Hands the flows to the employee (saved by Save).</summary>
        Task<List<DriveFlowHeaderVM>> WorkAssigned(WorkAssignVM workAssignVM, int userId);
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks);
        /// <summary>Today's reminders, for the employees the flows wait for.</summary>
        Task<List<FlowReminderNotificationVM>> FlowReminderNotification();
        /// <summary>Today's active reminders.</summary>
        Task<List<ViewDriveFlowReminderVM>> SendFlowReminderNotification();
        Task<List<PendingApprovalNotificationVM>> PendingFlowForNotification(int? employeeId);
    }
}
