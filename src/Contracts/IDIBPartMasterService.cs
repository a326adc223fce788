using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IDIBPartMasterService : IExcelMasterService<DIBPartMaster, ViewDIBPartMasterVM, CreateDIBPartMasterVM, EditDIBPartMasterVM>
    {
        Task<PaginationResult<ViewDIBPartMasterVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBPartMasterByFilterVM filterVM);
    }
}
