using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBFlangePriceService : ExcelMasterService<DIBFlangePrice, DIBFlangePriceVM, CreateDIBFlangePriceVM, EditDIBFlangePriceVM>, IDIBFlangePriceService
    {
        public DIBFlangePriceService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<DIBFlangePriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBFlangePriceByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.FrameSize, filterVM.FrameSize), (x => x.B5FlangeRingTanNo, filterVM.B5FlangeRingTanNo));
        }
    }
}
