using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Adds no behaviour of its own; all of it comes from BaseService for these entity and
    /// view-model types.
    /// </summary>
    public class MasterDocumentTypeService : BaseService<MasterDocumentType, ViewMasterDocumentTypeVM, CreateMasterDocumentTypeVM, EditMasterDocumentTypeVM>, IMasterDocumentTypeService
    {
        public MasterDocumentTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
