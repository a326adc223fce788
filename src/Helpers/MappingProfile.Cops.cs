using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// COPS orders and their mail log; an order's creator, order numbers and history are set by its service, and a
        /// quotation or an FOC maps to the data of a new order.
        /// </summary>
        private void MapCops()
        {
            CreateMap<COPSHeader, ViewCopsHeaderVM>();
            CreateMap<COPSHeader, ViewCopsHeaderByIdVM>().IncludeBase<COPSHeader, ViewCopsHeaderVM>()
                .ForMember(x => x.OrderNumberList, o => o.Ignore()).ForMember(x => x.History, o => o.Ignore());
            CreateMap<CreateCopsHeaderVM, COPSHeader>().ForMember(x => x.FlowCreatorId, o => o.Ignore());
            CreateMap<COPSOrderNumber, COPSOrderNumberVM>();
            CreateMap<COPSAttachmentVM, COPSAttachment>();
            CreateMap<COPSAttachment, ViewCOPSAttachmentVM>();
            CreateMap<ViewQuotationHeaderByIdVM, ConversionToCops>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id)).ForMember(x => x.DocumentNo, o => o.MapFrom(x => x.QuoteNumber));
            CreateMap<FOCHeaderByIdVM, ConversionToCops>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id));
            CreateMap<QuotationAttachmentVM, AttachmentToFlowVM>();
            CreateMap<FOCAttachmentVM, AttachmentToFlowVM>().ForMember(x => x.SeedingValidityTypeValue, o => o.MapFrom(x => "Valid"));
            CreateMap<CreateMailLogCOPSVM, MailLogCOPS>();
            CreateMap<MailLogCOPS, ViewMailLogCOPSVM>();
        }
    }
}
