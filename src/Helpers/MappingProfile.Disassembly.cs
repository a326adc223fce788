using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// Disassembly reports: the views take the names of the customer, employees and masters they point at; an
        /// edit leaves the document number, and its lines to the service.
        /// </summary>
        private void MapDisassembly()
        {
            CreateMap<DisassemblyHeader, ViewDisassemblyHeaderVM>();
            CreateMap<DisassemblyHeader, ViewDisassemblyHeaderByIdVM>().IncludeBase<DisassemblyHeader, ViewDisassemblyHeaderVM>();
            CreateMap<DisassemblyDetail, DisassemblyDetailVM>();
            CreateMap<DisassemblyDetailVM, DisassemblyDetail>();
            CreateMap<CreateDisassemblyHeaderVM, DisassemblyHeader>();
            CreateMap<EditDisassemblyHeaderVM, DisassemblyHeader>()
                .ForMember(x => x.DocumentNo, o => o.Ignore())
                .ForMember(x => x.Details, o => o.Ignore());
            CreateMap<DisassemblyAttachment, ViewAttachmentVM>();
            CreateMap<DisassemblyAttachmentVM, DisassemblyAttachment>();
        }
    }
}
