using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterAmendmentTypeService : IBaseService<MasterAmendmentType, ViewMasterAmendmentTypeVM, CreateMasterAmendmentTypeVM, EditMasterAmendmentTypeVM>
    {
    }
}
