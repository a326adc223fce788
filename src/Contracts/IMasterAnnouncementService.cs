using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// Announcement masters, with their own create, edit and view models.
    /// </summary>
    public interface IMasterAnnouncementService : IBaseService<MasterAnnouncement, ViewMasterAnnouncementVM, CreateMasterAnnouncementVM, EditMasterAnnouncementVM>
    {
        /// <summary>The active announcements in force today.</summary>
        Task<List<ViewMasterAnnouncementVM>> GetByEffectiveDate();
    }
}
