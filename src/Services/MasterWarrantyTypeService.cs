using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Warranty types are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterWarrantyTypeService : BaseService<MasterWarrantyType, ViewMasterWarrantyTypeVM, CreateMasterWarrantyTypeVM, EditMasterWarrantyTypeVM>, IMasterWarrantyTypeService
    {
        public MasterWarrantyTypeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
