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
            MapDIBTechnicalData();
        }
    }
}
