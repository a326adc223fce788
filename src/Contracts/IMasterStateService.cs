using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterStateService : IBaseService<MasterState, ViewMasterStateVM, CreateMasterStateVM, EditMasterStateVM>
    {
        /// <summary>
        /// Returns the states under one country as selection pairs.
        /// </summary>
        List<SelectionDataVM> GetDataByCountryId(int countryId);
    }
}
