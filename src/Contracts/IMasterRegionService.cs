using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterRegionService : IBaseService<MasterRegion, ViewMasterRegionVM, CreateMasterRegionVM, EditMasterRegionVM>
    {
        /// <summary>
        /// Returns one page together with the total record count before paging.
        /// </summary>
        Task<(IEnumerable<MasterRegionVM> list, int RecordCount)> GetPaginated(PaginationBy paginationBy);
    }
}
