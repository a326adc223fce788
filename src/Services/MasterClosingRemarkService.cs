using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    public class MasterClosingRemarkService : BaseService<MasterClosingRemark, ViewMasterClosingRemarkVM, CreateMasterClosingRemarkVM, EditMasterClosingRemarkVM>, IMasterClosingRemarkService
    {
        public MasterClosingRemarkService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        public Task<List<ViewMasterClosingRemarkVM>> GetDataByModule(string moduleName)
        {
            // Modules are matched by name, so every module of that name counts; an unknown name
            // gives an empty list.
            var modules = _unitOfWork.GetRepository<Modules>().Query().Where(x => x.Name == moduleName).Select(x => x.Id);
            return Task.FromResult(_mapper.Map<List<ViewMasterClosingRemarkVM>>(_repository.FindAll(x => modules.Contains(x.ModulesId) && x.IsActive && !x.IsDelete)));
        }

        public Task<List<SelectionDataVM>> GetModulesList()
        {
            // Every module is returned in Id order, unfiltered.
            return Task.FromResult(_mapper.Map<List<SelectionDataVM>>(_unitOfWork.GetRepository<Modules>().Query().OrderBy(x => x.Id).ToList()));
        }
    }
}
