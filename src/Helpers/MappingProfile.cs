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
        }
    }
}
