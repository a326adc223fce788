using AutoMapper;
using Entities.DTO;
using Entities.Models;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile : Profile
    {
    }
}
