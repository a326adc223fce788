using Entities.ViewModel;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IComplaintService
    {
        /// <summary>The complaints; with a user, those the user made or handles.</summary>
        Task<List<ComplaintVM>> GetAllData(int? userId = null);
        /// <summary>With editedBy, the complaint is marked as being edited by that user.</summary>
        Task<ComplaintByIdVM> GetDataById(int id, int? editedBy = null);
        Task CancelEditingById(int id, int userId);
        Task<List<ViewAttachmentVM>> GetAttachment(int complaintId);
        Task<List<ComplaintVM>> GetByFilter(ViewComplaintByFilterVM filter, int? userId);
        /// <summary>In the inbox, the complaints that wait for the user (for any one, without a user).</summary>
        Task<PaginationResult<ComplaintVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId, bool? isInbox);
        Task<PaginationResult<ComplaintVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewComplaintByFilterVM filter, int? userId);
        /// <summary>Adds the complaint under the next number (given back in the view model's DocumentNo), with its files.</summary>
        Task<ComplaintVM> Add(CreateComplaintVM createComplaintVM);
        Task<ComplaintVM> Add_V1(CreateComplaintVM createComplaintVM);
        Task<ComplaintVM> Edit(EditComplaintVM editComplaintVM);
        Task<ComplaintVM> Edit_V1(EditComplaintVM editComplaintVM);
        /// <summary>The approver accepts the complaint.</summary>
        Task<ComplaintApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string remarks);
        Task<ComplaintApprovalResponseVM> ChangeApprovalStatusRejected(int id, int userId, string remarks);
        Task<ComplaintApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks);
        Task ToogleStatus(int id, bool isActive);
        Task<bool?> Delete(int id);
        Task<bool> DeleteAttachmentById(int id);
    }
}
