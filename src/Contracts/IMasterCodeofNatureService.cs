using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterCodeofNatureService : IBaseService<MasterCodeofNature, ViewMasterCodeofNatureVM, CreateMasterCodeofNatureVM, EditMasterCodeofNatureVM>
    {
        /// <summary>
        /// Returns id and text pairs for selection lists.
        /// </summary>
        Task<List<SelectionDataVM>> GetAllCodeofNatureList();
    }
}
