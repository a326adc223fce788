using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>FOCs: the lists show the names of what an FOC points at; an edit keeps its document number.</summary>
        private void MapFOC()
        {
            CreateMap<FOCHeader, FOCHeaderVM>().ForMember(x => x.MasterWarrantyType, o => o.MapFrom(x => x.MasterWarrantyType.Type));
            CreateMap<FOCHeader, FOCHeaderByIdVM>().IncludeBase<FOCHeader, FOCHeaderVM>();
            CreateMap<CreateFOCHeaderVM, FOCHeader>();
            CreateMap<EditFOCHeaderVM, FOCHeader>().ForMember(x => x.DocumentNo, o => o.Ignore());
            CreateMap<FOCDetail, FOCDetailVM>().ReverseMap();
            CreateMap<FOCAttachment, FOCAttachmentVM>().ReverseMap();
        }
    }
}
