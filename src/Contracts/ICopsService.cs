using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// COPS orders: a user id, where given, narrows a list to the orders the user's employee brought in or that
    /// wait for it (IsInbox: only those that wait for it; false: only those it brought in). Employee ids are MasterEmployee ids.
    /// </summary>
    public interface ICopsService : IBaseService<COPSHeader>
    {
        Task<List<ViewCopsHeaderVM>> GetAllData(int? userId = null);
        Task<PaginationResult<ViewCopsHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null, bool? IsInbox = null);
        Task<ViewCopsHeaderByIdVM> GetDataById(int id, int? editedBy = null);
        Task<List<ViewCOPSAttachmentVM>> GetAttachment(int headerId);
        Task<ViewCopsHeaderVM> GetCopsHeaderByMessageId(string messageId);
        Task<ViewCopsHeaderVM> GetCopsHeaderBySubject(string subject);
        Task<string> GetDocNoBySubjectAndMessageId(string subject, string messageId);
        Task<List<ViewCopsHeaderVM>> GetByFilter(ViewCOPSByFilterVM filter, int? userId = null);
        Task<PaginationResult<ViewCopsHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewCOPSByFilterVM filter, int? userId = null);
        /// <summary>The user id of the employee with that e-mail; 0 where there is none or it has no user.</summary>
        Task<int> getEmpByEmail(string email);
        Task<ViewCopsHeaderVM> Create(CreateCopsHeaderVM createVM, string documentNo, List<COPSAttachmentVM> attachments, int? userId, string userName);
        Task<ViewCopsHeaderVM> Modify(EditCopsHeaderVM editVM, List<COPSAttachmentVM> attachments, int? userId, string userName);
        Task ConvertToCopsHistory(string documentNo, string moduleName, int? convertedId);
        /// <summary>The open orders that were transferred to the employee.</summary>
        Task<int> GetCurrentLoadOtherBranch(int employeeId);
        Task<List<ViewCopsHeaderVM>> TransferCops(TransferCopsVM transferCopsVM, int? userId);
        Task<CopsResponseVM> AcceptCops(AcceptrCopsVM acceptrCopsVM, int userId);
        Task<CopsResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks);
        Task<bool> DeleteAttachmentById(int id);
        /// <summary>Marks the order's order numbers given as converted to a flow.</summary>
        Task ConvertToFlow(int id, List<string> orderNoList);
    }
}
