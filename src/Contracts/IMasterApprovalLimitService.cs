using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterApprovalLimitService : IBaseService<MasterApprovalLimit, MasterApprovalLimitVM, CreateMasterApprovalLimitVM, EditMasterApprovalLimitVM>
    {
        /// <summary>For each designation, its limit in force today.</summary>
        Task<List<MasterApprovalLimitVM>> GetByEffectiveDate(string moduleName, string approvalType);
        /// <summary>
        /// Removes every limit tied to one configuration id, not a single limit.
        /// </summary>
        Task DeleteByConfigureId(int configureId);
    }
}
