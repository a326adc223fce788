using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterCityService : IBaseService<MasterCity, ViewMasterCityVM, CreateMasterCityVM, EditMasterCityVM>
    {
        /// <summary>
        /// Returns the cities under one district as selection pairs.
        /// </summary>
        List<SelectionDataVM> GetDataByDistrictId(int districtId);
    }
}
