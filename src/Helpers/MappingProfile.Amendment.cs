using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// Amendments: a line shows the names of its amendment type and detail; the service sets an amendment's
        /// attachments, number and approval, and an edit keeps them and its lines to the service.
        /// </summary>
        private void MapAmendments()
        {
            CreateMap<AmendmentHeader, ViewAmendmentHeaderVM>();
            CreateMap<AmendmentHeader, ViewAmendmentHeaderByIdVM>().IncludeBase<AmendmentHeader, ViewAmendmentHeaderVM>();
            CreateMap<AmendmentDetail, AmendmentDetailVM>()
                .ForMember(x => x.MasterAmendmentType, o => o.MapFrom(x => x.MasterAmendmentType.Type))
                .ForMember(x => x.MasterAmendmentTypeDetail, o => o.MapFrom(x => x.MasterAmendmentTypeDetail.Type));
            CreateMap<AmendmentDetailVM, AmendmentDetail>()
                .ForMember(x => x.MasterAmendmentType, o => o.Ignore())
                .ForMember(x => x.MasterAmendmentTypeDetail, o => o.Ignore());
            CreateMap<AmendmentAttachment, AmendmentAttachmentVM>();
            CreateMap<AmendmentAttachment, ViewAttachmentVM>();
            CreateMap<AmendmentAttachmentVM, AmendmentAttachment>();
            CreateMap<CreateAmendmentHeaderVM, AmendmentHeader>()
                .ForMember(x => x.Attachments, o => o.Ignore());
            CreateMap<EditAmendmentHeaderVM, AmendmentHeader>()
                .IncludeBase<CreateAmendmentHeaderVM, AmendmentHeader>()
                .ForMember(x => x.Details, o => o.Ignore())
                .ForMember(x => x.DocumentNo, o => o.Ignore())
                .ForMember(x => x.WaitingEmployeeId, o => o.Ignore());
        }
    }
}
