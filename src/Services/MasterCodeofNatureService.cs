using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterCodeofNatureService : BaseService<MasterCodeofNature, ViewMasterCodeofNatureVM, CreateMasterCodeofNatureVM, EditMasterCodeofNatureVM>, IMasterCodeofNatureService
    {
        public MasterCodeofNatureService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<SelectionDataVM>> GetAllCodeofNatureList()
        {
            // Selection decides which rows and fields appear; no filter is added here.
            return Task.FromResult(_repository.Query().Selection());
        }
    }
}
