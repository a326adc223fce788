using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterCurrencyService : BaseService<MasterCurrency, ViewMasterCurrencyVM, CreateMasterCurrencyVM, EditMasterCurrencyVM>, IMasterCurrencyService
    {
        public MasterCurrencyService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// The active rates in force today: those with the latest effective date that has come.
        /// </summary>
        public Task<ViewMasterCurrencyVM> GetByEffectiveDate()
        {
            return Task.FromResult(_mapper.Map<ViewMasterCurrencyVM>(_repository.Query().InEffect().FirstOrDefault()));
        }
    }
}
