using Entities.Models;
using Entities.ViewModel;

namespace Contracts
{
    public interface IRoleService
    {
        Task<Role> GetById(int id);
        /// <summary>
        /// Returns one page together with the total record count before paging.
        /// </summary>
        Task<(IEnumerable<Role> list, int RecordCount)> GetPaginated(PaginationBy paginationBy);
        Task<bool> Exists(Role role);
        Task Add(Role role);
        Task Edit(Role role);
        Task ToogleStatus(int id, bool isActive);
        Task Delete(int id);
        Task Save();
    }
}
