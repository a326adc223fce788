using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBComboRPMAndRatioService : IExcelMasterService<DIBComboRPMAndRatio, DIBComboRPMAndRatioVM, CreateDIBComboRPMAndRatioVM, EditDIBComboRPMAndRatioVM>
    {
        Task<PaginationResult<DIBComboRPMAndRatioVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBComboRPMAndRatioByFilterVM filterVM);
    }
}
