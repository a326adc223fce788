using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterBoxTypeService : BaseService<MasterBoxType, ViewMasterBoxTypeVM, CreateMasterBoxTypeVM, EditMasterBoxTypeVM>, IMasterBoxTypeService
    {
        public MasterBoxTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Selection decides which rows and fields appear; nothing is filtered here.
        /// </summary>
        public Task<List<SelectionDataVM>> GetAllBoxTypeList()
        {
            return Task.FromResult(_repository.Query().Selection());
        }
    }
}
