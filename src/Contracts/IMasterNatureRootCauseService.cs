using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterNatureRootCauseService : IBaseService<MasterNatureRootCause, ViewMasterNatureRootCauseVM, CreateMasterNatureRootCauseVM, EditMasterNatureRootCauseVM>
    {
        /// <summary>
        /// Returns id and text pairs for selection lists.
        /// </summary>
        Task<List<SelectionDataVM>> GetAllNatureRootCauseList();
    }
}
