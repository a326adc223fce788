using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBFlangePriceService : IExcelMasterService<DIBFlangePrice, DIBFlangePriceVM, CreateDIBFlangePriceVM, EditDIBFlangePriceVM>
    {
        Task<PaginationResult<DIBFlangePriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBFlangePriceByFilterVM filterVM);
    }
}
