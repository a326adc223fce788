using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterClosingRemarkService : IBaseService<MasterClosingRemark, ViewMasterClosingRemarkVM, CreateMasterClosingRemarkVM, EditMasterClosingRemarkVM>
    {
        /// <summary>
        /// Remarks are grouped by module name; GetModulesList returns the names to choose from.
        /// </summary>
        Task<List<ViewMasterClosingRemarkVM>> GetDataByModule(string moduleName);
        Task<List<SelectionDataVM>> GetModulesList();
    }
}
