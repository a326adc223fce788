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
        }
    }
}
