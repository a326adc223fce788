using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterNatureRootCauseService : BaseService<MasterNatureRootCause, ViewMasterNatureRootCauseVM, CreateMasterNatureRootCauseVM, EditMasterNatureRootCauseVM>, IMasterNatureRootCauseService
    {
        public MasterNatureRootCauseService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<SelectionDataVM>> GetAllNatureRootCauseList()
        {
            // No filter is applied here, so every record in the repository is handed to Selection
            // as it stands.
            return Task.FromResult(_repository.Query().Selection());
        }
    }
}
