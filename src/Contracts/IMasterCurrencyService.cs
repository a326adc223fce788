using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterCurrencyService : IBaseService<MasterCurrency, ViewMasterCurrencyVM, CreateMasterCurrencyVM, EditMasterCurrencyVM>
    {
        /// <summary>
        /// Returns a single currency, unlike the list-returning effective-date lookups.
        /// </summary>
        Task<ViewMasterCurrencyVM> GetByEffectiveDate();
    }
}
