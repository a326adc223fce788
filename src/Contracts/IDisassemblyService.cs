using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// Disassembly reports with their lines, attachments and approval. A user id, where given, narrows a list to
    /// the reports that user created or that wait for their employee.
    /// </summary>
    public interface IDisassemblyService : IBaseService<DisassemblyHeader>
    {
        Task<List<ViewDisassemblyHeaderVM>> GetAllData(int? userId = null);
        /// <summary>The reports whose approval waits (with a user id: for that user's employee).</summary>
        Task<List<ViewDisassemblyHeaderVM>> GetPendingApproval(int? userId = null);
        /// <summary>With its lines and approval history; with editedBy, it is marked as edited by that user.</summary>
        Task<ViewDisassemblyHeaderByIdVM> GetDataById(int id, int? editedBy = null);
        Task<List<ViewDisassemblyHeaderVM>> GetByFilter(ViewDisassemblyByFilterVM filter, int? userId = null);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        Task<PaginationResult<ViewDisassemblyHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null);
        Task<PaginationResult<ViewDisassemblyHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDisassemblyByFilterVM filter, int? userId = null);
        /// <summary>Adds a report under the document number; it waits for its creator's disassembly approver. Save stores it.</summary>
        Task<ViewDisassemblyHeaderVM> Create(CreateDisassemblyHeaderVM createVM, int? userId, List<DisassemblyAttachmentVM> attachments, string documentNo);
        /// <summary>Saves the edit, its lines and new attachments, and ends the editing.</summary>
        Task<ViewDisassemblyHeaderVM> Modify(EditDisassemblyHeaderVM editVM, int? userId, List<DisassemblyAttachmentVM> attachments);
        Task<ApprovalResponseVM> UpdateApprovalStatus(DisassemblyApprovalHistoryVM approvalHistoryVM, int userId);
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int? userId, string seedingApprovalEventValue, string remarks);
        Task<bool> DeleteAttachmentById(int id);
        /// <summary>The reports that wait (for that employee, where given), with whom they wait for and since how many days.</summary>
        Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId = null);
        /// <summary>Marks it as converted to a flow, of the order number given (again on an edit of that flow).</summary>
        Task ConvertToFlow(int id, string orderNumber, bool isFlowEdit = false);
    }
}
