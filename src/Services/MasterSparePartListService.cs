using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Spare part lists are served wholly by BaseService, with no members of their own.
    /// </summary>
    public class MasterSparePartListService : BaseService<MasterSparePartList, ViewMasterSparePartListVM, CreateMasterSparePartListVM, EditMasterSparePartListVM>, IMasterSparePartListService
    {
        public MasterSparePartListService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }
    }
}
