using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBMotorPriceService : ExcelMasterService<DIBMotorPrice, DIBMotorPriceVM, CreateDIBMotorPriceVM, EditDIBMotorPriceVM>, IDIBMotorPriceService
    {
        public DIBMotorPriceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<DIBMotorPriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBMotorPriceByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.FrameSize, filterVM.FrameSize), (x => x.PowerKW, filterVM.PowerKW), (x => x.BrakeOption, filterVM.BrakeOption));
        }

        public Task<List<BrakeMotorWithoutBrakePriceVM>> GetBrakeMotorWithoutBrakeByMainGroup3Id(int mainGroup3Id)
        {
            // A main group 3 is a motor data record (DIBMotorData, step 8), not yet part of this program.
            throw new NotSupportedException("Main group 3 (motor data) is not part of this program yet");
        }
    }
}
