using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterIndustryTypeService : IBaseService<MasterIndustryType, ViewMasterIndustryTypeVM, CreateMasterIndustryTypeVM, EditMasterIndustryTypeVM>
    {
        /// <summary>
        /// Returns the page wrapped in ReturnBy, not in a tuple like other masters.
        /// </summary>
        Task<ReturnBy<MasterIndustryTypeVM>> GetPaginated(PaginationBy paginationBy);
    }
}
