using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterComplaintDocumentTypeService : IBaseService<MasterComplaintDocumentType, ViewMasterComplaintDocumentTypeVM, CreateMasterComplaintDocumentTypeVM, EditMasterComplaintDocumentTypeVM>
    {
        /// <summary>
        /// Returns id and text pairs for selection lists, not full view models.
        /// </summary>
        Task<List<SelectionDataVM>> GetAllComplaintDocumentTypeList();
    }
}
