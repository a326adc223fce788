using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterSalesOfficeService : BaseService<MasterSalesOffice, MasterSalesOfficeViewVM, CreateMasterSalesOfficeVM, EditMasterSalesOfficeVM>, IMasterSalesOfficeService
    {
        public MasterSalesOfficeService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Whatever the base reads through Read brings each office's branch with it.
        /// </summary>
        protected override IQueryable<MasterSalesOffice> Read() => _repository.Query().Include(x => x.MasterBranch);

        /// <summary>
        /// The active sales offices of the branches, for a drop-down list.
        /// </summary>
        public List<SelectionDataVM> GetDataByBranchIds(int[] branchIds)
        {
            // This queries the repository directly, not Read, so no branch is loaded. An empty
            // array matches no office.
            return _repository.Query().Where(x => branchIds.Contains(x.MasterBranchId)).Selection();
        }
    }
}
