using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class DIBComboRPMAndRatioService : ExcelMasterService<DIBComboRPMAndRatio, DIBComboRPMAndRatioVM, CreateDIBComboRPMAndRatioVM, EditDIBComboRPMAndRatioVM>, IDIBComboRPMAndRatioService
    {
        public DIBComboRPMAndRatioService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<DIBComboRPMAndRatioVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBComboRPMAndRatioByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.Combo, filterVM.Combo), (x => x.GBRR, filterVM.GBRR), (x => x.Motor, filterVM.Motor));
        }
    }
}
