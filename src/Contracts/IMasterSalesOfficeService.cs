using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterSalesOfficeService : IBaseService<MasterSalesOffice, MasterSalesOfficeViewVM, CreateMasterSalesOfficeVM, EditMasterSalesOfficeVM>
    {
        /// <summary>
        /// Takes several branch ids at once and returns selection pairs.
        /// </summary>
        List<SelectionDataVM> GetDataByBranchIds(int[] branchIds);
    }
}
