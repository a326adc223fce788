using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// Adds nothing beyond the shared base operations for these view models.
    /// </summary>
    public interface IMasterComplaintAdministratorService : IBaseService<MasterComplaintAdministrator, ViewMasterComplaintAdministratorVM, CreateMasterComplaintAdministratorVM, EditMasterComplaintAdministratorVM>
    {
    }
}
