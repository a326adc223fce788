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
        }
    }
}
