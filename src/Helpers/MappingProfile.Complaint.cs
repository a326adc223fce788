using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>Complaints: an edit keeps the complaint's number, and its units are put anew by the service.</summary>
        private void MapComplaints()
        {
            // Names read through navigations. AutoMapper's MapFrom on a member chain gives null
            // when MasterComplaintType, MasterPlant or MasterCustomer is not loaded.
            CreateMap<Complaint, ComplaintVM>()
                .ForMember(x => x.ComplaintType, o => o.MapFrom(x => x.MasterComplaintType.Type))
                .ForMember(x => x.Plant, o => o.MapFrom(x => x.MasterPlant.Name))
                .ForMember(x => x.CustomerName, o => o.MapFrom(x => x.MasterCustomer.Name));
            // Inherits the ComplaintVM member rules. Details is left empty for the caller.
            CreateMap<Complaint, ComplaintByIdVM>().IncludeBase<Complaint, ComplaintVM>().ForMember(x => x.Details, o => o.Ignore());
            CreateMap<ComplaintAttachment, ViewAttachmentVM>();
            CreateMap<ComplaintDetail, ComplaintDetailVM>().ReverseMap();
            CreateMap<CreateComplaintVM, Complaint>();
            // Both ignores keep a loaded complaint's number and detail list untouched when an edit
            // is mapped onto it.
            CreateMap<EditComplaintVM, Complaint>()
                .ForMember(x => x.DocumentNo, o => o.Ignore())
                .ForMember(x => x.Details, o => o.Ignore());
            CreateMap<ApprovalResponseVM, ComplaintApprovalResponseVM>();
        }
    }
}
