using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterCityService : BaseService<MasterCity, ViewMasterCityVM, CreateMasterCityVM, EditMasterCityVM>, IMasterCityService
    {
        public MasterCityService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Read loads the district with each city.
        /// </summary>
        protected override IQueryable<MasterCity> Read() => _repository.Query().Include(x => x.MasterDistrict);

        /// <summary>
        /// The active cities of a district, for a drop-down list.
        /// </summary>
        public List<SelectionDataVM> GetDataByDistrictId(int districtId)
        {
            // Built from the repository, not Read, so no district is loaded.
            return _repository.Query().Where(x => x.MasterDistrictId == districtId).Selection();
        }
    }
}
