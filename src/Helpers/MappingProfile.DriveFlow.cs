using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// Drive flows, their attachments, work assignments and reminders; a complaint, an FOC, a disassembly report, an
        /// amendment or a COPS order maps to the data of a new flow (files without a validity are valid, but a COPS order's are left out).
        /// </summary>
        private void MapDriveFlow()
        {
            CreateMap<CreateDriveFlowHeaderVM, DriveFlowHeader>();
            CreateMap<DriveFlowHeader, DriveFlowHeaderVM>();
            CreateMap<DriveFlowHeader, ViewDriveFlowHeaderVM>();
            CreateMap<DriveFlowHeader, ViewDriveFlowHeaderByIdVM>();
            CreateMap<ViewDriveFlowHeaderByIdVM, DriveFlowHeader>();
            CreateMap<DriveFlowAttachmentVM, DriveFlowAttachment>();
            CreateMap<ViewDriveFlowAttachmentVM, DriveFlowAttachment>();
            CreateMap<DriveFlowAttachment, ViewDriveFlowAttachmentVM>();
            CreateMap<DriveFlowWorkAssign, ViewWorkAssignVM>();
            // A new reminder is always active, whatever the request holds.
            CreateMap<CreateDriveFlowReminderVM, DriveFlowReminder>().ForMember(x => x.IsActive, o => o.MapFrom(x => true));
            // Flow number and subject come from the header and read as null if DriveFlowHeader is
            // not loaded.
            CreateMap<DriveFlowReminder, ViewDriveFlowReminderVM>()
                .ForMember(x => x.FlowNumber, o => o.MapFrom(x => x.DriveFlowHeader.DocumentNo)).ForMember(x => x.FlowSubject, o => o.MapFrom(x => x.DriveFlowHeader.Subject));
            // ConvertedId keeps the source record's Id. The complaint's Description becomes the
            // flow subject.
            CreateMap<ComplaintByIdVM, ConversionToFlow>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id)).ForMember(x => x.Subject, o => o.MapFrom(x => x.Description));
            CreateMap<FOCHeaderByIdVM, ConversionToFlow>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id)).ForMember(x => x.Subject, o => o.MapFrom(x => x.Remarks));
            // Wraps the one OANo in a one-item list. A null OANo gives a list holding one null.
            CreateMap<ViewDisassemblyHeaderByIdVM, ConversionToFlow>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id)).ForMember(x => x.OrderNoList, o => o.MapFrom(x => new List<string> { x.OANo }));
            CreateMap<ViewAmendmentHeaderByIdVM, ConversionToFlow>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id))
                .ForMember(x => x.Subject, o => o.MapFrom(x => x.Remarks)).ForMember(x => x.OrderNoList, o => o.MapFrom(x => new List<string> { x.OANo }));
            // A COPS conversion takes no order numbers from this map.
            CreateMap<ViewCopsHeaderByIdVM, ConversionToFlow>().ForMember(x => x.ConvertedId, o => o.MapFrom(x => x.Id)).ForMember(x => x.OrderNoList, o => o.Ignore());
            // ViewAttachmentVM has no validity, so every such file is marked Valid.
            CreateMap<ViewAttachmentVM, AttachmentToFlowVM>().ForMember(x => x.SeedingValidityTypeValue, o => o.MapFrom(x => "Valid"));
            // Keeps the amendment file's validity. Null becomes Valid.
            CreateMap<AmendmentAttachmentVM, AttachmentToFlowVM>().ForMember(x => x.SeedingValidityTypeValue, o => o.MapFrom(x => x.SeedingValidityTypeValue ?? "Valid"));
            // By name only: the validity is copied as it is, with no default.
            CreateMap<ViewCOPSAttachmentVM, AttachmentToFlowVM>();
        }
    }
}
