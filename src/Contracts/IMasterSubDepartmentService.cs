using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterSubDepartmentService : IBaseService<MasterSubDepartment, ViewMasterSubDepartment, CreateMasterSubDepartment, EditMasterSubDepartment>
    {
        /// <summary>
        /// Takes several department ids at once and returns selection pairs.
        /// </summary>
        List<SelectionDataVM> GetDataByDepartmentIds(int[] departmentIds);
    }
}
