using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterAnnexureService : BaseService<MasterAnnexure, ViewMasterAnnexureVM, CreateMasterAnnexureVM, EditMasterAnnexureVM>, IMasterAnnexureService
    {
        public MasterAnnexureService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<ViewMasterAnnexureVM> GetByEffectiveDate()
        {
            var record = _repository.Query().Where(x => x.IsActive && !x.IsDelete && x.EffectiveFrom.Date <= DateTime.Today)
                .OrderByDescending(x => x.EffectiveFrom).ThenByDescending(x => x.Id).FirstOrDefault();
            return Task.FromResult(_mapper.Map<ViewMasterAnnexureVM>(record));
        }
    }
}
