using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Container numbers use BaseService as it is, with no overrides.
    /// </summary>
    public class MasterContainerNumberService : BaseService<MasterContainerNumber, ViewMasterContainerNumberVM, CreateMasterContainerNumberVM, EditMasterContainerNumberVM>, IMasterContainerNumberService
    {
        public MasterContainerNumberService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
