using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterSparePartListService : ExcelMasterService<MasterSparePartList, ViewMasterSparePartListVM, CreateMasterSparePartListVM, EditMasterSparePartListVM>, IMasterSparePartListService
    {
        public MasterSparePartListService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<PaginationResult<ViewMasterSparePartListVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewSparePartByFilterVM filterVM)
        {
            return PageWhere(pageNumber, pageSize, (x => x.PartNumber, filterVM.PartNumber), (x => x.PartNumber1, filterVM.PartNumber1), (x => x.Description, filterVM.Description), (x => x.MaterialGroup, filterVM.MaterialGroup));
        }
    }
}
