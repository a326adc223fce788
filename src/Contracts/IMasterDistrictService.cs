using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterDistrictService : IBaseService<MasterDistrict, ViewMasterDistrictVM, CreateMasterDistrictVM, EditMasterDistrictVM>
    {
        /// <summary>
        /// Returns the districts under one state as selection pairs.
        /// </summary>
        List<SelectionDataVM> GetDataByStateId(int stateId);
    }
}
