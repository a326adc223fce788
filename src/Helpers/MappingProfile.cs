/*
 * Builds the AutoMapper maps between entities, DTOs and view models in the constructor of one
 * profile, which AutoMapper runs when the profile is added to its configuration. Most master types
 * go through Master<...>, and larger areas are handed to Map* methods of the partial class.
 * Entity-to-view maps serve reads, while create, edit and bulk models map back toward entities for
 * writes. ReverseMap is added only where both directions are needed.
 */
using AutoMapper;
using Entities.DTO;
using Entities.Models;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile : Profile
    {
        public MappingProfile()
        {
            // ReverseMap registers both User to UserDTO and UserDTO to User from one call;
            // LockData and LockDataVM work the same way.
            CreateMap<User, UserDTO>().ReverseMap();
            CreateMap<LockData, LockDataVM>().ReverseMap();
            // There is no ReverseMap here, so this line registers only the Menu to MenuView
            // direction.
            CreateMap<Menu, global::Entities.ViewModel.MenuView>();
            // Every Master call passes its type arguments in one order: the entity first, then its
            // view, create and edit model types.
            Master<UserRights, ViewUserRightVM, CreateUserRightVM, EditUserRightVM>();
            MapCommercialTerms();
            MapPlacesAndOrganisation();
            Master<MasterAttachmentType, ViewMasterAttachmentTypeVM, CreateMasterAttachmentTypeVM, EditMasterAttachmentTypeVM>();
            Master<MasterSubAttachmentType, ViewMasterSubAttachmentTypeVM, CreateMasterSubAttachmentTypeVM, EditMasterSubAttachmentTypeVM>();
            Master<MasterApprovalLimit, MasterApprovalLimitVM, CreateMasterApprovalLimitVM, EditMasterApprovalLimitVM>();
            Master<MasterAmendmentType, ViewMasterAmendmentTypeVM, CreateMasterAmendmentTypeVM, EditMasterAmendmentTypeVM>();
            Master<MasterAmendmentTypeDetail, ViewMasterAmendmentTypeDetailVM, CreateMasterAmendmentTypeDetailVM, EditMasterAmendmentTypeDetailVM>();
            Master<MasterBackupType, ViewMasterBackupTypeVM, CreateMasterBackupTypeVM, EditMasterBackupTypeVM>();
            Master<MasterRejection, ViewMasterRejectionVM, CreateMasterRejectionVM, EditMasterRejectionVM>();
            Master<MasterCostOfDisassembly, ViewMasterCostOfDisassemblyVM, CreateMasterCostOfDisassemblyVM, EditMasterCostOfDisassemblyVM>();
            Master<MasterFOCReason, ViewMasterFOCReasonVM, CreateMasterFOCReasonVM, EditMasterFOCReasonVM>();
            Master<MasterOAFailure, ViewMasterOAFailureVM, CreateMasterOAFailureVM, EditMasterOAFailureVM>();
            Master<MasterLREndorsed, ViewMasterLREndorsedVM, CreateMasterLREndorsedVM, EditMasterLREndorsedVM>();
            Master<MasterSEWFOCSupply, ViewMasterSEWFOCSupplyVM, CreateMasterSEWFOCSupplyVM, EditMasterSEWFOCSupplyVM>();
            Master<MasterUnitDamage, ViewMasterUnitDamageVM, CreateMasterUnitDamageVM, EditMasterUnitDamageVM>();
            Master<MasterClosingRemark, ViewMasterClosingRemarkVM, CreateMasterClosingRemarkVM, EditMasterClosingRemarkVM>();
            Master<MasterComplaintType, ViewMasterComplaintTypeVM, CreateMasterComplaintTypeVM, EditMasterComplaintTypeVM>();
            Master<MasterComplaintAdministrator, ViewMasterComplaintAdministratorVM, CreateMasterComplaintAdministratorVM, EditMasterComplaintAdministratorVM>();
            Master<MasterComplaintCodeForCause, ViewMasterComplaintCodeForCauseVM, CreateMasterComplaintCodeForCauseVM, EditMasterComplaintCodeForCauseVM>();
            Master<MasterComplaintDocumentType, ViewMasterComplaintDocumentTypeVM, CreateMasterComplaintDocumentTypeVM, EditMasterComplaintDocumentTypeVM>();
            Master<MasterNatureRootCause, ViewMasterNatureRootCauseVM, CreateMasterNatureRootCauseVM, EditMasterNatureRootCauseVM>();
            Master<MasterCodeofNature, ViewMasterCodeofNatureVM, CreateMasterCodeofNatureVM, EditMasterCodeofNatureVM>();
            Master<MasterBoxType, ViewMasterBoxTypeVM, CreateMasterBoxTypeVM, EditMasterBoxTypeVM>();
            Master<MasterMaterialType, ViewMasterMaterialTypeVM, CreateMasterMaterialTypeVM, EditMasterMaterialTypeVM>();
            CreateMap<Modules, SelectionDataVM>();
            // Seeding customer categories get a read map and an edit map back onto the entity, but
            // no create map in this constructor.
            CreateMap<SeedingCustomerCategory, SeedingCustomerCategoryVM>();
            CreateMap<EditSeedingCustomerCategoryVM, SeedingCustomerCategory>();
            Master<MasterLink, MasterLinkVM, CreateMasterLinkVM, EditMasterLinkVM>();
            // MasterLink also gets MasterLinkFileVM as a further source type, next to its Master
            // group below.
            CreateMap<MasterLinkFileVM, MasterLink>();
            Master<MasterAnnouncement, global::Entities.ViewModel.ViewMasterAnnouncementVM, global::Entities.ViewModel.CreateMasterAnnouncementVM, global::Entities.ViewModel.EditMasterAnnouncementVM>();
            Master<MasterXMLInfo, ViewMasterXMLInfoVM, CreateMasterXMLInfoVM, EditMasterXMLInfoVM>();
            Master<MasterXMLParameters, ViewMasterXMLParametersVM, CreateMasterXMLParametersVM, EditMasterXMLParametersVM>();
            // ModuleName is flattened from the Modules navigation. For a null Modules,
            // AutoMapper's expression MapFrom gives null instead of throwing, so the name appears
            // only when Modules is populated on the source Template.
            CreateMap<Template, DefaultTemplateVM>().ForMember(x => x.ModuleName, o => o.MapFrom(x => x.Modules.Name));
            CreateMap<CreateDefaultTemplateVM, Template>();
            CreateMap<EditDefaultTemplateVM, Template>();
            CreateMap<ConfigureTagContent, ConfigureTagContentByIdVM>();
            CreateMap<EditConfigureTagContentVM, ConfigureTagContent>();
            // Group mail requests map one way onto MailRequest, matched by member names.
            CreateMap<GroupMailRequest, MailRequest>();
            MapDIBTechnicalData();

            // Masters loaded from Excel
            CreateMap<MasterHSNCodesXML, ViewMasterHSNCodesXMLVM>();
            CreateMap<CreateMasterHSNCodesXMLVM, MasterHSNCodesXML>();
            CreateMap<EditMasterHSNCodesXMLVM, MasterHSNCodesXML>();
            // Each Excel-loaded master follows one pattern: a read map to its view model, create
            // and edit maps onto the entity, and a two-way bulk/create map. A bulk row can thus
            // become a create model and then, through the create-to-entity map above, reach the
            // entity in two steps.
            CreateMap<BulkHSNCodesXMLVM, CreateMasterHSNCodesXMLVM>().ReverseMap();
            CreateMap<MasterMaterialGroup, ViewMasterMaterialGroupVM>();
            CreateMap<CreateMasterMaterialGroupVM, MasterMaterialGroup>();
            CreateMap<EditMasterMaterialGroupVM, MasterMaterialGroup>();
            CreateMap<BulkMasterMaterialGroupVM, CreateMasterMaterialGroupVM>().ReverseMap();
            CreateMap<MasterSparePartList, ViewMasterSparePartListVM>();
            CreateMap<CreateMasterSparePartListVM, MasterSparePartList>();
            CreateMap<EditMasterSparePartListVM, MasterSparePartList>();
            CreateMap<BulkMasterSparePartVM, CreateMasterSparePartListVM>().ReverseMap();
            CreateMap<DIBPartMaster, ViewDIBPartMasterVM>();
            CreateMap<CreateDIBPartMasterVM, DIBPartMaster>();
            CreateMap<EditDIBPartMasterVM, DIBPartMaster>();
            CreateMap<BulkDIBPartMasterVM, CreateDIBPartMasterVM>().ReverseMap();
            CreateMap<DIBFlangePrice, DIBFlangePriceVM>();
            CreateMap<CreateDIBFlangePriceVM, DIBFlangePrice>();
            CreateMap<EditDIBFlangePriceVM, DIBFlangePrice>();
            CreateMap<BulkDIBFlangePriceVM, CreateDIBFlangePriceVM>().ReverseMap();
            CreateMap<DIBComboRPMAndRatio, DIBComboRPMAndRatioVM>();
            CreateMap<CreateDIBComboRPMAndRatioVM, DIBComboRPMAndRatio>();
            CreateMap<EditDIBComboRPMAndRatioVM, DIBComboRPMAndRatio>();
            CreateMap<BulkDIBComboRPMAndRatioVM, CreateDIBComboRPMAndRatioVM>().ReverseMap();
            CreateMap<DIBGBRRAndStage, DIBGBRRAndStageVM>();
            CreateMap<CreateDIBGBRRAndStageVM, DIBGBRRAndStage>();
            CreateMap<EditDIBGBRRAndStageVM, DIBGBRRAndStage>();
            CreateMap<BulkDIBGBRRAndStageVM, CreateDIBGBRRAndStageVM>().ReverseMap();
            CreateMap<DIBMotorPrice, DIBMotorPriceVM>();
            CreateMap<CreateDIBMotorPriceVM, DIBMotorPrice>();
            CreateMap<EditDIBMotorPriceVM, DIBMotorPrice>();
            CreateMap<BulkDIBMotorPriceVM, CreateDIBMotorPriceVM>().ReverseMap();
            // DIBMotorPrice also maps to BrakeMotorWithoutBrakePriceVM. AutoMapper picks the map
            // by the destination type requested, so both maps can coexist.
            CreateMap<DIBMotorPrice, BrakeMotorWithoutBrakePriceVM>();
            CreateMap<MasterContainerNumber, ViewMasterContainerNumberVM>();
            CreateMap<CreateMasterContainerNumberVM, MasterContainerNumber>();
            CreateMap<EditMasterContainerNumberVM, MasterContainerNumber>();
            // These create-to-edit maps, for container numbers and spare parts, copy a create
            // model into an edit model by matching member names.
            CreateMap<CreateMasterContainerNumberVM, EditMasterContainerNumberVM>();
            CreateMap<CreateMasterSparePartListVM, EditMasterSparePartListVM>();
            // Bulk container rows use other names, so OverWrite, CustomerType and PaymentTermType
            // are wired to IsOverWrite, SeedingCustomerTypeValue and SeedingPaymentTermTypeValue.
            // ReverseMap then adds the create-to-bulk direction, which AutoMapper inverts for
            // simple member paths like these.
            CreateMap<BulkMasterContainerNumberVM, CreateMasterContainerNumberVM>()
                .ForMember(x => x.IsOverWrite, o => o.MapFrom(x => x.OverWrite))
                .ForMember(x => x.SeedingCustomerTypeValue, o => o.MapFrom(x => x.CustomerType))
                .ForMember(x => x.SeedingPaymentTermTypeValue, o => o.MapFrom(x => x.PaymentTermType))
                .ReverseMap();
            // Employees through drive flow are registered by the Map* methods called here, as part
            // of this same profile construction.
            MapEmployees();
            MapCustomers();
            MapAmendments();
            MapFOC();
            MapDisassembly();
            MapComplaints();
            MapQuotations();
            MapCops();
            MapDriveFlow();
        }
    }
}
