using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterMaterialGroupService : IExcelMasterService<MasterMaterialGroup, ViewMasterMaterialGroupVM, CreateMasterMaterialGroupVM, EditMasterMaterialGroupVM>
    {
        Task<PaginationResult<ViewMasterMaterialGroupVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewMaterialGroupByFilterVM filterVM);
    }
}
