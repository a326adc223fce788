using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// Quotations, their approvals and proforma invoices; a quotation's attachments and a proforma invoice's
        /// ship-to party are set by their callers.
        /// </summary>
        private void MapQuotations()
        {
            // Details ignored: the caller fills QuotationDetails.
            CreateMap<CreateQuotationHeaderVM, QuotationHeader>().ForMember(x => x.QuotationDetails, o => o.Ignore());
            CreateMap<QuotationDetailVM, QuotationDetail>();
            CreateMap<QuotationDetail, QuotationDetailVM>();
            // The model's Id is nullable. Null maps to 0, the int default.
            CreateMap<QuotationAttachmentVM, QuotationAttachment>().ForMember(x => x.Id, o => o.MapFrom(x => x.Id ?? 0));
            CreateMap<QuotationAttachment, QuotationAttachmentVM>();
            CreateMap<QuotationApprovalHistory, QuotationHistoryVM>();
            CreateMap<QuotationApprovedDiscountLogDetails, QuotationApprovedDiscountLogDetailsVM>();
            // The log details come from ApprovedDiscountLog, a differently named member.
            CreateMap<QuotationHeader, QuotationApprovedDiscountLogVM>().ForMember(x => x.QuotationApprovedDiscountLogDetails, o => o.MapFrom(x => x.ApprovedDiscountLog));
            // ApprovedDiscountLog maps from the whole header through the
            // QuotationApprovedDiscountLogVM map above, so that map must stay registered.
            CreateMap<QuotationHeader, ViewQuotationHeaderByIdVM>()
                .ForMember(x => x.QuotationHistory, o => o.MapFrom(x => x.History))
                .ForMember(x => x.ApprovedDiscountLog, o => o.MapFrom(x => x));
            CreateMap<QuotationApproval, QuotationApprovalVM>();
            // Details and history are left empty for the caller.
            CreateMap<QuotationApproval, QuotationApprovalByIdVM>().ForMember(x => x.QuotationDetails, o => o.Ignore()).ForMember(x => x.History, o => o.Ignore());
            CreateMap<QuotationXMLTechData, QuotationXMLTechDataVM>();
            CreateMap<CreatePerformaInvoiceHeaderVM, PerformaInvoiceHeader>();
            // Reads through QuotationHeader to its customer. Each value is null if a navigation on
            // the way is not loaded.
            CreateMap<PerformaInvoiceHeader, ViewPerformaInvoiceHeaderByIdVM>()
                .ForMember(x => x.QuoteNumber, o => o.MapFrom(x => x.QuotationHeader.QuoteNumber))
                .ForMember(x => x.CustomerName, o => o.MapFrom(x => x.QuotationHeader.MasterCustomer.Name))
                .ForMember(x => x.BillingAddress, o => o.MapFrom(x => x.QuotationHeader.MasterCustomer.BillingAddress))
                .ForMember(x => x.QuotationDetails, o => o.MapFrom(x => x.QuotationHeader.QuotationDetails));
        }
    }
}
