using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Backup types use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterBackupTypeService : BaseService<MasterBackupType, ViewMasterBackupTypeVM, CreateMasterBackupTypeVM, EditMasterBackupTypeVM>, IMasterBackupTypeService
    {
        public MasterBackupTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
