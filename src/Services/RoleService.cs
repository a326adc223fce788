using Contract.Common;
using Contracts;
using Entities.Models;
using Entities.ViewModel;
using Services.Common;

namespace Services
{
    public class RoleService : RecordService<Role>, IRoleService
    {
        public RoleService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// One page of the roles that are not deleted, whose name holds the common search.
        /// </summary>
        public async Task<(IEnumerable<Role> list, int RecordCount)> GetPaginated(PaginationBy paginationBy)
        {
            return await Page(paginationBy, x => x.Name);
        }

        /// <summary>
        /// Whether another role that is not deleted has this role's name.
        /// </summary>
        public Task<bool> Exists(Role role)
        {
            return Task.FromResult(_repository.Query().Any(x => x.Name == role.Name && x.Id != role.Id && !x.IsDelete));
        }

        public async Task ToogleStatus(int id, bool isActive)
        {
            await Change(id, role => role.IsActive = isActive);
        }

        public async Task Delete(int id)
        {
            await Change(id, role => role.IsDelete = true);
        }
    }
}
