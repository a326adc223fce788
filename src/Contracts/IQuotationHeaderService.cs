using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IQuotationHeaderService
    {
        Task<byte[]> GetFileByPath(string filePath);
        /// <summary>The approval mail of a customer by its approval type (a CustomerAprovalType, by name or number).</summary>
        void SendMail(int customerId, string customerAprovalTypeValue, int? userId, string createdByEmail);
        Task<ViewQuotationHeaderByIdVM> Create(CreateQuotationHeaderVM createQuotationHeaderVM, List<QuotationAttachmentVM> attachments, List<QuotationDetailVM> details, string quoteNumber, int userId);
        Task Save();
        ViewQuotationHeaderByIdVM GetDataById(int id);
        /// <summary>The quotation as its approval PDF prints it (CommonOperation's printPDF).</summary>
        ViewQuotationHeaderByIdVM GetDataById_PP(int id, int? userId);
        Task<ViewQuotationHeaderByIdVM> Modify(EditQuotationHeaderVM editQuotationHeaderVM, List<QuotationAttachmentVM> attachments, List<QuotationDetailVM> details, int? userId);
        Task<QuotationApprovalResponseVM> ApprovalInitiateEditQuotationById(EditQuotationHeaderVM editQuotationHeaderVM);
        Task<QuotationApprovalResponseVM> ChangeApprovalStatus(int id, int userId, string seedingApprovalEventValue, string remarks);
        Task<QuotationApprovalResponseVM> UpdateApprovalStatus(QuotationApprovalHistoryVM quotationApprovalHistoryVM, int userId);
        /// <summary>Marks the quotation as converted to a COPS order.</summary>
        Task ConvertToCops(int id);
    }
}
