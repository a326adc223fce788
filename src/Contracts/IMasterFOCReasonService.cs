using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterFOCReasonService : IBaseService<MasterFOCReason, ViewMasterFOCReasonVM, CreateMasterFOCReasonVM, EditMasterFOCReasonVM>
    {
        /// <summary>With a user id, only the reasons of that user's department, where the user is an employee.</summary>
        List<ViewMasterFOCReasonVM> GetDataByWarrantyCriteria(string warrantyCriteria, int? userId);
    }
}
