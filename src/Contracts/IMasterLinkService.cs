using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterLinkService : IBaseService<MasterLink, MasterLinkVM, CreateMasterLinkVM, EditMasterLinkVM>
    {
        /// <summary>Adds the link with its stored file; Save writes it.</summary>
        Task Create(CreateMasterLinkVM createVM, int? userId, MasterLinkFileVM file);
        /// <summary>Saves the change, with the new file where one was stored, and ends the editing.</summary>
        Task Modify(EditMasterLinkVM editVM, int? userId, MasterLinkFileVM file);
    }
}
