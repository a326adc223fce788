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
            // The first row that InEffect keeps; null where none is in effect.
            return Task.FromResult(_mapper.Map<ViewMasterAnnexureVM>(_repository.Query().InEffect().FirstOrDefault()));
        }
    }
}
