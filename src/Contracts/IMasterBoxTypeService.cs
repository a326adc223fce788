using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterBoxTypeService : IBaseService<MasterBoxType, ViewMasterBoxTypeVM, CreateMasterBoxTypeVM, EditMasterBoxTypeVM>
    {
        /// <summary>
        /// Returns id and text pairs for selection lists.
        /// </summary>
        Task<List<SelectionDataVM>> GetAllBoxTypeList();
    }
}
