using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterAnnexureService : IBaseService<MasterAnnexure, ViewMasterAnnexureVM, CreateMasterAnnexureVM, EditMasterAnnexureVM>
    {
        /// <summary>The active record in effect today: the latest whose EffectiveFrom has come; null where none has.</summary>
        Task<ViewMasterAnnexureVM> GetByEffectiveDate();
    }
}
