using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Tax classes are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterTaxClassService : BaseService<MasterTaxClass, ViewMasterTaxClassVM, CreateMasterTaxClassVM, EditMasterTaxClassVM>, IMasterTaxClassService
    {
        public MasterTaxClassService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
