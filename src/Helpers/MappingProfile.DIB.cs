using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.WebApi.Helpers
{
    public partial class MappingProfile
    {
        /// <summary>
        /// The DIB technical data lists: motor options, motor data, gear boxes, gear motors and
        /// configuration parts. A sheet's row (Bulk...VM) is a create view model with its outcome.
        /// </summary>
        private void MapDIBTechnicalData()
        {
            CreateMap<DIBMO, ViewDIBMOVM>();
            CreateMap<CreateDIBMOVM, DIBMO>();
            CreateMap<EditDIBMOVM, DIBMO>();
            CreateMap<BulkDIBMOVM, CreateDIBMOVM>().ReverseMap();
            CreateMap<DIBMotorData, DIBMotorDataVM>();
            CreateMap<CreateDIBMotorDataVM, DIBMotorData>();
            CreateMap<EditDIBMotorDataVM, DIBMotorData>();
            CreateMap<BulkDIBMotorDataVM, CreateDIBMotorDataVM>().ReverseMap();
            CreateMap<DIBOR, DIBORVM>();
            CreateMap<CreateDIBORVM, DIBOR>();
            CreateMap<EditDIBORVM, DIBOR>();
            CreateMap<BulkDIBORVM, CreateDIBORVM>().ReverseMap();
            CreateMap<DIBR, DIBRVM>();
            CreateMap<CreateDIBRVM, DIBR>();
            CreateMap<EditDIBRVM, DIBR>();
            CreateMap<BulkDIBRVM, CreateDIBRVM>().ReverseMap();
            CreateMap<DIBLauffMaster, ViewDIBLauffMasterVM>();
            CreateMap<DIBLauffMaster, DIBLauffMasterVM>();
            CreateMap<CreateDIBLauffMasterVM, DIBLauffMaster>();
            CreateMap<EditDIBLauffMasterVM, DIBLauffMaster>();
            CreateMap<BulkDIBLauffMasterVM, CreateDIBLauffMasterVM>().ReverseMap();
        }
    }
}
