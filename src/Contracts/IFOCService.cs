using Entities.ViewModel;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>FOC documents: a user id, where given, narrows a list to the FOCs the user made or that wait for them.</summary>
    public interface IFOCService
    {
        /// <summary>
        /// A null user id returns all FOCs, with no narrowing to one user.
        /// </summary>
        Task<List<FOCHeaderVM>> GetAllData(int? userId = null);
        /// <summary>
        /// Returns one page of FOCs plus the paging result, filtered the same way as GetAllData.
        /// </summary>
        Task<PaginationResult<FOCHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null);
        Task<List<FOCHeaderVM>> GetPendingApprovalData(int? userId = null);
        Task<FOCHeaderByIdVM> GetDataById(int id, int? editedBy = null);
        Task CancelEditingById(int id, int userId);
        Task<List<FOCAttachmentVM>> GetAttachment(int headerId);
        Task<List<FOCHeaderVM>> GetByFilter(ViewFOCByFilterVM filter, int? userId = null);
        Task<PaginationResult<FOCHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewFOCByFilterVM filter, int? userId = null);
        Task<List<SeedingCommonDataVM>> GetOEFType(bool isDepartmentWise, int? userId);
        /// <summary>
        /// The caller supplies the document number and the already stored attachment records.
        /// </summary>
        Task<FOCHeaderVM> Create(CreateFOCHeaderVM createVM, int? userId, List<FOCAttachmentVM> attachments, string documentNo);
        Task Save();
        Task<ApprovalResponseVM> Modify(EditFOCHeaderVM editVM, int? userId, List<FOCAttachmentVM> attachments);
        Task<ApprovalResponseVM> UpdateApprovalStatus(FOCApprovalHistoryVM approvalHistoryVM, int userId);
        Task<ApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks);
        Task ToogleStatus(int id, bool isActive);
        /// <summary>
        /// The nullable result has three outcomes, so callers must treat null apart from false.
        /// </summary>
        Task<bool?> Delete(int id);
        Task<bool> DeleteAttachmentById(int id);
        Task<List<PendingApprovalNotificationVM>> GetPendingApprovalForNotification(int? employeeId = null);
        /// <summary>Marks the FOC as converted (to a COPS order).</summary>
        Task ConvertToFlow(int id);
    }
}
