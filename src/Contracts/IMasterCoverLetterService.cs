using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterCoverLetterService : IBaseService<MasterCoverLetter, ViewMasterCoverLetterVM, CreateMasterCoverLetterVM, EditMasterCoverLetterVM>
    {
        /// <summary>The active record in effect today: the latest whose EffectiveFrom has come; null where none has.</summary>
        Task<ViewMasterCoverLetterVM> GetByEffectiveDate();
    }
}
