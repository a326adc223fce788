using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterBranchService : BaseService<MasterBranch, ViewBranchVM, CreateBranchVM, EditBranchVM>, IMasterBranchService
    {
        public MasterBranchService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        protected override IQueryable<MasterBranch> Read() => _repository.Query().Include(x => x.MasterRegion);

        /// <summary>
        /// The branches that are not deleted; with a user id, only those of that user's employee.
        /// </summary>
        public Task<List<ViewBranchVM>> GetAllData(int? userId)
        {
            var branchIds = _unitOfWork.GetRepository<MasterEmployee>().Query().Where(x => x.UserId == userId).SelectMany(x => x.BranchList.Select(branch => branch.MasterBranchId));
            return Task.FromResult(_mapper.Map<List<ViewBranchVM>>(Read().Where(x => !x.IsDelete && (userId == null || branchIds.Contains(x.Id))).OrderBy(x => x.Id).ToList()));
        }

        /// <summary>
        /// The active branches of the regions, for a drop-down list.
        /// </summary>
        public List<SelectionDataVM> GetDataByRegionIds(int[] regionIds)
        {
            return _repository.Query().Where(x => regionIds.Contains(x.MasterRegionId)).Selection();
        }
    }
}
