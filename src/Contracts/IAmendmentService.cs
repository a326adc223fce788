using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// Amendments with their lines, attachments and approval. A user id, where given, narrows a list to the
    /// amendments that user created or that wait for their employee.
    /// </summary>
    public interface IAmendmentService : IBaseService<AmendmentHeader>
    {
        Task<List<ViewAmendmentHeaderVM>> GetAllData(int? userId);
        /// <summary>With its names and approval history; with editedBy, it is marked as edited by that user.</summary>
        Task<ViewAmendmentHeaderByIdVM> GetDataById(int id, int? editedBy = null);
        Task<List<ViewAttachmentVM>> GetAttachment(int headerId);
        Task<List<ViewAmendmentHeaderVM>> GetByFilter(ViewAmendmentByFilterVM filter, int? userId);
        Task<PaginationResult<ViewAmendmentHeaderVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<PaginationResult<ViewAmendmentHeaderVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewAmendmentByFilterVM filter, int? userId);
        /// <summary>One page of the amendments whose document number, order number or customer holds the common search.</summary>
        Task<ReturnBy<ViewAmendmentHeaderVM>> GetPaginated(PaginationBy paginationBy);
        /// <summary>Adds an amendment of that number, with its lines and the stored attachments; Save stores it.
        /// It waits for its WaitingEmployeeId where one is given.</summary>
        Task<ViewAmendmentHeaderVM> Create(CreateAmendmentHeaderVM createVM, int? userId, List<AmendmentAttachmentVM> attachments, string documentNumber);
        /// <summary>Changes the amendment, puts the lines given in place of its lines, adds the attachments, ends the editing and saves.</summary>
        Task Modify(EditAmendmentHeaderVM editVM, int? userId, List<AmendmentAttachmentVM> attachments);
        /// <summary>One step (an ApprovalEvent) of the approval that waits, with its remarks, kept in the history. An approval
        /// sends the amendment on to the approver's own approver (MasterEmployee.QuotationApprovalUserId), who is mailed,
        /// where one is named; else it is approved.</summary>
        Task<ApprovalResponseVM> ChangeStatus(int id, string seedingApprovalEventValue, string remarks);
        /// <summary>Removes the attachment and its file; false where there is none.</summary>
        Task<bool> DeleteAttachmentById(int id);
        /// <summary>Marks it as converted to a flow, of the order number given (again on an edit of that flow).</summary>
        Task ConvertToFlow(int id, string orderNumber, bool isFlowEdit = false);
    }
}
