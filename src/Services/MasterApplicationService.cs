using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterApplicationService : BaseService<MasterApplication, ViewMasterApplicationVM, CreateMasterApplicationVM, EditMasterApplicationVM>, IMasterApplicationService
    {
        public MasterApplicationService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// One page of the applications that are not deleted, whose name holds the common search.
        /// </summary>
        public async Task<(IEnumerable<MasterApplicationVM> list, int RecordCount)> GetPaginated(PaginationBy paginationBy)
        {
            // Page searches on Name; its count is passed on as it is, and only the rows are
            // mapped.
            var (list, count) = await Page(paginationBy, x => x.Name);
            return (_mapper.Map<List<ViewMasterApplicationVM>>(list), count);
        }
    }
}
