using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterApplicationService : IBaseService<MasterApplication, ViewMasterApplicationVM, CreateMasterApplicationVM, EditMasterApplicationVM>
    {
        /// <summary>
        /// Returns one page together with the total record count before paging.
        /// </summary>
        Task<(IEnumerable<MasterApplicationVM> list, int RecordCount)> GetPaginated(PaginationBy paginationBy);
    }
}
