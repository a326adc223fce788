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
            CreateMap<User, UserDTO>().ReverseMap();
            CreateMap<LockData, LockDataVM>().ReverseMap();
            CreateMap<Menu, global::Entities.ViewModel.MenuView>();
            CreateMap<UserRights, ViewUserRightVM>();
            CreateMap<CreateUserRightVM, UserRights>();
            CreateMap<EditUserRightVM, UserRights>();
            MapCommercialTerms();
            MapPlacesAndOrganisation();
            CreateMap<MasterAttachmentType, ViewMasterAttachmentTypeVM>();
            CreateMap<CreateMasterAttachmentTypeVM, MasterAttachmentType>();
            CreateMap<EditMasterAttachmentTypeVM, MasterAttachmentType>();
            CreateMap<MasterSubAttachmentType, ViewMasterSubAttachmentTypeVM>();
            CreateMap<CreateMasterSubAttachmentTypeVM, MasterSubAttachmentType>();
            CreateMap<EditMasterSubAttachmentTypeVM, MasterSubAttachmentType>();
            CreateMap<MasterApprovalLimit, MasterApprovalLimitVM>();
            CreateMap<CreateMasterApprovalLimitVM, MasterApprovalLimit>();
            CreateMap<EditMasterApprovalLimitVM, MasterApprovalLimit>();
            CreateMap<MasterAmendmentType, ViewMasterAmendmentTypeVM>();
            CreateMap<CreateMasterAmendmentTypeVM, MasterAmendmentType>();
            CreateMap<EditMasterAmendmentTypeVM, MasterAmendmentType>();
            CreateMap<MasterAmendmentTypeDetail, ViewMasterAmendmentTypeDetailVM>();
            CreateMap<CreateMasterAmendmentTypeDetailVM, MasterAmendmentTypeDetail>();
            CreateMap<EditMasterAmendmentTypeDetailVM, MasterAmendmentTypeDetail>();
            CreateMap<MasterBackupType, ViewMasterBackupTypeVM>();
            CreateMap<CreateMasterBackupTypeVM, MasterBackupType>();
            CreateMap<EditMasterBackupTypeVM, MasterBackupType>();
            CreateMap<MasterRejection, ViewMasterRejectionVM>();
            CreateMap<CreateMasterRejectionVM, MasterRejection>();
            CreateMap<EditMasterRejectionVM, MasterRejection>();
            CreateMap<MasterCostOfDisassembly, ViewMasterCostOfDisassemblyVM>();
            CreateMap<CreateMasterCostOfDisassemblyVM, MasterCostOfDisassembly>();
            CreateMap<EditMasterCostOfDisassemblyVM, MasterCostOfDisassembly>();
            CreateMap<MasterFOCReason, ViewMasterFOCReasonVM>();
            CreateMap<CreateMasterFOCReasonVM, MasterFOCReason>();
            CreateMap<EditMasterFOCReasonVM, MasterFOCReason>();
            CreateMap<MasterOAFailure, ViewMasterOAFailureVM>();
            CreateMap<CreateMasterOAFailureVM, MasterOAFailure>();
            CreateMap<EditMasterOAFailureVM, MasterOAFailure>();
            CreateMap<MasterLREndorsed, ViewMasterLREndorsedVM>();
            CreateMap<CreateMasterLREndorsedVM, MasterLREndorsed>();
            CreateMap<EditMasterLREndorsedVM, MasterLREndorsed>();
            CreateMap<MasterSEWFOCSupply, ViewMasterSEWFOCSupplyVM>();
            CreateMap<CreateMasterSEWFOCSupplyVM, MasterSEWFOCSupply>();
            CreateMap<EditMasterSEWFOCSupplyVM, MasterSEWFOCSupply>();
            CreateMap<MasterUnitDamage, ViewMasterUnitDamageVM>();
            CreateMap<CreateMasterUnitDamageVM, MasterUnitDamage>();
            CreateMap<EditMasterUnitDamageVM, MasterUnitDamage>();
            CreateMap<MasterClosingRemark, ViewMasterClosingRemarkVM>();
            CreateMap<CreateMasterClosingRemarkVM, MasterClosingRemark>();
            CreateMap<EditMasterClosingRemarkVM, MasterClosingRemark>();
            CreateMap<MasterComplaintType, ViewMasterComplaintTypeVM>();
            CreateMap<CreateMasterComplaintTypeVM, MasterComplaintType>();
            CreateMap<EditMasterComplaintTypeVM, MasterComplaintType>();
            CreateMap<MasterComplaintAdministrator, ViewMasterComplaintAdministratorVM>();
            CreateMap<CreateMasterComplaintAdministratorVM, MasterComplaintAdministrator>();
            CreateMap<EditMasterComplaintAdministratorVM, MasterComplaintAdministrator>();
            CreateMap<MasterComplaintCodeForCause, ViewMasterComplaintCodeForCauseVM>();
            CreateMap<CreateMasterComplaintCodeForCauseVM, MasterComplaintCodeForCause>();
            CreateMap<EditMasterComplaintCodeForCauseVM, MasterComplaintCodeForCause>();
            CreateMap<MasterComplaintDocumentType, ViewMasterComplaintDocumentTypeVM>();
            CreateMap<CreateMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>();
            CreateMap<EditMasterComplaintDocumentTypeVM, MasterComplaintDocumentType>();
            CreateMap<MasterNatureRootCause, ViewMasterNatureRootCauseVM>();
            CreateMap<CreateMasterNatureRootCauseVM, MasterNatureRootCause>();
            CreateMap<EditMasterNatureRootCauseVM, MasterNatureRootCause>();
            CreateMap<MasterCodeofNature, ViewMasterCodeofNatureVM>();
            CreateMap<CreateMasterCodeofNatureVM, MasterCodeofNature>();
            CreateMap<EditMasterCodeofNatureVM, MasterCodeofNature>();
            CreateMap<MasterBoxType, ViewMasterBoxTypeVM>();
            CreateMap<CreateMasterBoxTypeVM, MasterBoxType>();
            CreateMap<EditMasterBoxTypeVM, MasterBoxType>();
            CreateMap<MasterMaterialType, ViewMasterMaterialTypeVM>();
            CreateMap<CreateMasterMaterialTypeVM, MasterMaterialType>();
            CreateMap<EditMasterMaterialTypeVM, MasterMaterialType>();
            CreateMap<Modules, SelectionDataVM>();
            CreateMap<MasterBoxType, SelectionDataVM>();
            CreateMap<MasterCodeofNature, SelectionDataVM>();
            CreateMap<MasterNatureRootCause, SelectionDataVM>();
            CreateMap<MasterComplaintDocumentType, SelectionDataVM>();
            CreateMap<SeedingCustomerCategory, SeedingCustomerCategoryVM>();
            CreateMap<EditSeedingCustomerCategoryVM, SeedingCustomerCategory>();
            CreateMap<MasterLink, MasterLinkVM>();
            CreateMap<CreateMasterLinkVM, MasterLink>();
            CreateMap<EditMasterLinkVM, MasterLink>();
            CreateMap<MasterLinkFileVM, MasterLink>();
            CreateMap<MasterAnnouncement, global::Entities.ViewModel.ViewMasterAnnouncementVM>();
            CreateMap<global::Entities.ViewModel.CreateMasterAnnouncementVM, MasterAnnouncement>();
            CreateMap<global::Entities.ViewModel.EditMasterAnnouncementVM, MasterAnnouncement>();
            CreateMap<MasterXMLInfo, ViewMasterXMLInfoVM>();
            CreateMap<CreateMasterXMLInfoVM, MasterXMLInfo>();
            CreateMap<EditMasterXMLInfoVM, MasterXMLInfo>();
            CreateMap<MasterXMLParameters, ViewMasterXMLParametersVM>();
            CreateMap<CreateMasterXMLParametersVM, MasterXMLParameters>();
            CreateMap<EditMasterXMLParametersVM, MasterXMLParameters>();
            CreateMap<Template, DefaultTemplateVM>().ForMember(x => x.ModuleName, o => o.MapFrom(x => x.Modules.Name));
            CreateMap<CreateDefaultTemplateVM, Template>();
            CreateMap<EditDefaultTemplateVM, Template>();
            CreateMap<ConfigureTagContent, ConfigureTagContentByIdVM>();
            CreateMap<EditConfigureTagContentVM, ConfigureTagContent>();
            CreateMap<GroupMailRequest, MailRequest>();
            MapDIBTechnicalData();

            // Masters loaded from Excel
            CreateMap<MasterHSNCodesXML, ViewMasterHSNCodesXMLVM>();
            CreateMap<CreateMasterHSNCodesXMLVM, MasterHSNCodesXML>();
            CreateMap<EditMasterHSNCodesXMLVM, MasterHSNCodesXML>();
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
            CreateMap<DIBMotorPrice, BrakeMotorWithoutBrakePriceVM>();
            CreateMap<MasterContainerNumber, ViewMasterContainerNumberVM>();
            CreateMap<CreateMasterContainerNumberVM, MasterContainerNumber>();
            CreateMap<EditMasterContainerNumberVM, MasterContainerNumber>();
            CreateMap<CreateMasterContainerNumberVM, EditMasterContainerNumberVM>();
            CreateMap<CreateMasterSparePartListVM, EditMasterSparePartListVM>();
            CreateMap<BulkMasterContainerNumberVM, CreateMasterContainerNumberVM>()
                .ForMember(x => x.IsOverWrite, o => o.MapFrom(x => x.OverWrite))
                .ForMember(x => x.SeedingCustomerTypeValue, o => o.MapFrom(x => x.CustomerType))
                .ForMember(x => x.SeedingPaymentTermTypeValue, o => o.MapFrom(x => x.PaymentTermType))
                .ReverseMap();
            MapEmployees();
            MapCustomers();
            MapAmendments();
            MapFOC();
            MapDisassembly();
            MapComplaints();
            MapQuotations();
            MapCops();
        }
    }
}
