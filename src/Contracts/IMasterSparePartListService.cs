using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterSparePartListService : IExcelMasterService<MasterSparePartList, ViewMasterSparePartListVM, CreateMasterSparePartListVM, EditMasterSparePartListVM>
    {
        Task<PaginationResult<ViewMasterSparePartListVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewSparePartByFilterVM filterVM);
    }
}
