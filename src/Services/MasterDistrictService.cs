using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterDistrictService : BaseService<MasterDistrict, ViewMasterDistrictVM, CreateMasterDistrictVM, EditMasterDistrictVM>, IMasterDistrictService
    {
        public MasterDistrictService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Reads through this override also load the district's MasterState.
        /// </summary>
        protected override IQueryable<MasterDistrict> Read() => _repository.Query().Include(x => x.MasterState);

        /// <summary>
        /// The active districts of a state, for a drop-down list.
        /// </summary>
        public List<SelectionDataVM> GetDataByStateId(int stateId)
        {
            // Uses the repository query, not Read(), so MasterState is not loaded here.
            return _repository.Query().Where(x => x.MasterStateId == stateId).Selection();
        }
    }
}
