using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterMaterialGroupService : ExcelMasterService<MasterMaterialGroup, ViewMasterMaterialGroupVM, CreateMasterMaterialGroupVM, EditMasterMaterialGroupVM>, IMasterMaterialGroupService
    {
        public MasterMaterialGroupService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<ViewMasterMaterialGroupVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewMaterialGroupByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.MaterialGroup, filterVM.MaterialGroup), (x => x.Description, filterVM.Description), (x => x.Type, filterVM.Type));
        }
    }
}
