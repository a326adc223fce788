using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterAmendmentTypeDetailService : IBaseService<MasterAmendmentTypeDetail, ViewMasterAmendmentTypeDetailVM, CreateMasterAmendmentTypeDetailVM, EditMasterAmendmentTypeDetailVM>
    {
        /// <summary>
        /// Synchronous lookup of the detail rows under one amendment type.
        /// </summary>
        List<ViewMasterAmendmentTypeDetailVM> GetDataByAmendmentTypeId(int amendmentTypeId);
    }
}
