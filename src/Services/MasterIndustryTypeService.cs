/*
 * Serves industry types through the shared base service and adds one paged search over the Type
 * column, whose rows are mapped to view models before they go back.
 */
using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterIndustryTypeService : BaseService<MasterIndustryType, ViewMasterIndustryTypeVM, CreateMasterIndustryTypeVM, EditMasterIndustryTypeVM>, IMasterIndustryTypeService
    {
        public MasterIndustryTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// One page of the industry types that are not deleted, whose type holds the common search.
        /// </summary>
        public async Task<ReturnBy<MasterIndustryTypeVM>> GetPaginated(PaginationBy paginationBy)
        {
            // Page gives back the rows of the requested page together with a count; the selector
            // names the column that the common search is matched against.
            var (list, count) = await Page(paginationBy, x => x.Type);
            // The count from Page goes into RecordCount unchanged, beside however many rows this
            // page's list holds.
            return new ReturnBy<MasterIndustryTypeVM> { list = _mapper.Map<List<ViewMasterIndustryTypeVM>>(list), RecordCount = count };
        }
    }
}
