using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterSubAttachmentTypeService : IBaseService<MasterSubAttachmentType, ViewMasterSubAttachmentTypeVM, CreateMasterSubAttachmentTypeVM, EditMasterSubAttachmentTypeVM>
    {
        /// <summary>
        /// Synchronous lookup of the sub-types under one attachment type.
        /// </summary>
        List<ViewMasterSubAttachmentTypeVM> GetDataByAttachmentTypeId(int attachmentTypeId);
    }
}
