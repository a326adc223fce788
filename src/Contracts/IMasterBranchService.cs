using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterBranchService : IBaseService<MasterBranch, ViewBranchVM, CreateBranchVM, EditBranchVM>
    {
        Task<List<ViewBranchVM>> GetAllData(int? userId);
        /// <summary>
        /// Takes several region ids at once and returns selection pairs.
        /// </summary>
        List<SelectionDataVM> GetDataByRegionIds(int[] regionIds);
    }
}
