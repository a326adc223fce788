using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterAnnouncementService : BaseService<MasterAnnouncement, ViewMasterAnnouncementVM, CreateMasterAnnouncementVM, EditMasterAnnouncementVM>, IMasterAnnouncementService
    {
        public MasterAnnouncementService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<ViewMasterAnnouncementVM>> GetByEffectiveDate()
        {
            DateTime today = DateTime.Today;
            // Compared by date only, so an announcement ending today still shows all day; a null
            // EffectiveTo has no end. The earliest start comes first.
            var list = _repository.Query().Where(x => x.IsActive && !x.IsDelete && x.EffectiveFrom.Date <= today && (x.EffectiveTo == null || x.EffectiveTo.Value.Date >= today))
                .OrderBy(x => x.EffectiveFrom).ToList();
            return Task.FromResult(_mapper.Map<List<ViewMasterAnnouncementVM>>(list));
        }
    }
}
