using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterStateService : BaseService<MasterState, ViewMasterStateVM, CreateMasterStateVM, EditMasterStateVM>, IMasterStateService
    {
        public MasterStateService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Whatever the base reads through Read brings each state's country with it.
        /// </summary>
        protected override IQueryable<MasterState> Read() => _repository.Query().Include(x => x.MasterCountry);

        /// <summary>
        /// The active states of a country, for a drop-down list.
        /// </summary>
        public List<SelectionDataVM> GetDataByCountryId(int countryId)
        {
            // An unknown country id gives an empty list. Branches are not loaded here because Read
            // is bypassed.
            return _repository.Query().Where(x => x.MasterCountryId == countryId).Selection();
        }
    }
}
