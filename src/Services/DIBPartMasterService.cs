using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBPartMasterService : ExcelMasterService<DIBPartMaster, ViewDIBPartMasterVM, CreateDIBPartMasterVM, EditDIBPartMasterVM>, IDIBPartMasterService
    {
        public DIBPartMasterService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<ViewDIBPartMasterVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBPartMasterByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.Motor, filterVM.Motor), (x => x.MotorCode, filterVM.MotorCode), (x => x.MotorType, filterVM.MotorType), (x => x.FrameSize, filterVM.FrameSize));
        }
    }
}
