using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterApprovalLimitService : BaseService<MasterApprovalLimit, MasterApprovalLimitVM, CreateMasterApprovalLimitVM, EditMasterApprovalLimitVM>, IMasterApprovalLimitService
    {
        public MasterApprovalLimitService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<MasterApprovalLimitVM>> GetByEffectiveDate(string moduleName, string approvalType)
        {
            // These stay queries, so modules, configurations and limits are filtered together.
            var modules = _unitOfWork.GetRepository<Modules>().Query().Where(x => x.Name == moduleName).Select(x => x.Id);
            var configurations = _unitOfWork.GetRepository<ConfigureFinalApproval>().Query()
                .Where(x => modules.Contains(x.ModulesId) && x.ApprovalType == approvalType).Select(x => x.Id);
            // Per designation, only the latest limit already in effect counts: with limits from
            // days 1 and 10 and today day 5, the day-1 limit is used.
            var limits = _repository.FindAll(x => configurations.Contains(x.ConfigureFinalApprovalId) && x.EffectiveDate <= DateTime.Now && x.IsActive && !x.IsDelete)
                .GroupBy(x => x.MasterDesignationId).Select(x => x.OrderByDescending(y => y.EffectiveDate).First());
            return Task.FromResult(_mapper.Map<List<MasterApprovalLimitVM>>(limits.ToList()));
        }

        public async Task DeleteByConfigureId(int configureId)
        {
            // Soft delete: rows are only marked, and ones already deleted are skipped.
            foreach (MasterApprovalLimit limit in _repository.FindAll(x => x.ConfigureFinalApprovalId == configureId && !x.IsDelete))
            {
                limit.IsDelete = true;
                _repository.Update(limit);
            }
            // One save covers all of them.
            await _unitOfWork.SaveAsync();
        }
    }
}
