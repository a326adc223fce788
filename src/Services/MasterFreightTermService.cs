using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Freight terms are served wholly by BaseService. This class adds no members of its own.
    /// </summary>
    public class MasterFreightTermService : BaseService<MasterFreightTerm, ViewMasterFreightTermsVM, CreateMasterFreightTermsVM, EditMasterFreightTermsVM>, IMasterFreightTermService
    {
        public MasterFreightTermService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
