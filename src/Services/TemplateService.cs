using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services.Common;

namespace PeldaTec.Services
{
    /// <summary>
    /// Templates belong to an employee; a user's are those of the employee with the user's id.
    /// </summary>
    public class TemplateService : BaseService<Template, DefaultTemplateVM, CreateDefaultTemplateVM, EditDefaultTemplateVM>, ITemplateService
    {
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<Modules> _moduleRepository;

        public TemplateService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _moduleRepository = unitOfWork.GetRepository<Modules>();
        }

        /// <summary>
        /// Every employee's templates that are not deleted, not only one user's.
        /// </summary>
        public override Task<List<DefaultTemplateVM>> GetAllData() => List(Templates());

        public Task<List<DefaultTemplateVM>> GetAllData(int? userId) => List(Of(userId, Templates()));

        public override Task<DefaultTemplateVM> GetDataById(int id, int? editedBy = null)
        {
            // Not limited to the user's templates, and editedBy is not used.
            return Task.FromResult(_mapper.Map<DefaultTemplateVM>(Templates().FirstOrDefault(x => x.Id == id)));
        }

        public Task<List<DefaultTemplateVM>> GetDataByModule(string moduleName, int? userId)
        {
            return List(Of(userId, Templates()).Where(x => x.Modules.Name == moduleName));
        }

        public Task<DefaultTemplateVM> GetDefaultTemplate(string moduleName, int? userId)
        {
            // FirstOrDefault has no order here, so if a module has several defaults, which one
            // comes back is not fixed. ToogleDefaultStatus keeps it to one.
            Template template = Of(userId, Templates()).FirstOrDefault(x => x.Modules.Name == moduleName && x.IsDefault && x.IsActive);
            return Task.FromResult(_mapper.Map<DefaultTemplateVM>(template));
        }

        public override Task Create(CreateDefaultTemplateVM createVM, int? userId)
        {
            Template template = _mapper.Map<Template>(createVM);
            // A module name that matches no module gives ModulesId 0.
            template.ModulesId = ModuleId(createVM.ModuleName);
            template.CreatedBy = userId;
            template.CreatedDate = DateTime.Now;
            _repository.Create(template);
            return Task.CompletedTask;
        }

        public override async Task Modify(EditDefaultTemplateVM editVM, int? userId)
        {
            await base.Modify(editVM, userId);
            // Runs after base.Modify, so the id looked up from the name wins over whatever the
            // base wrote.
            await Change(editVM.Id, x => x.ModulesId = ModuleId(editVM.ModuleName));
        }

        public async Task ToogleDefaultStatus(int id, bool isDefault, string moduleName, int? userId)
        {
            if (isDefault)
            {
                // ToList reads every match before the loop, so the query is finished before the
                // first Change writes.
                foreach (Template other in Of(userId, Templates()).Where(x => x.Modules.Name == moduleName && x.IsDefault && x.Id != id).ToList())
                {
                    await Change(other.Id, x => x.IsDefault = false);
                }
            }
            // Clearing a default leaves the other templates as they are, so the module may then
            // have no default.
            await Change(id, x => x.IsDefault = isDefault);
        }

        private IQueryable<Template> Templates() => _repository.Query().Include(x => x.Modules).Where(x => !x.IsDelete);

        private IQueryable<Template> Of(int? userId, IQueryable<Template> templates)
        {
            // Where no employee has this user id, employeeId is null. Then only templates without
            // an employee can match.
            int? employeeId = _employeeRepository.Find(x => x.UserId == userId)?.Id;
            return templates.Where(x => x.MasterEmployeeId == employeeId);
        }

        private Task<List<DefaultTemplateVM>> List(IQueryable<Template> templates)
        {
            // Ordered by id so that lists come back in a stable order.
            return Task.FromResult(_mapper.Map<List<DefaultTemplateVM>>(templates.OrderBy(x => x.Id).ToList()));
        }

        private int ModuleId(string moduleName) => _moduleRepository.Find(x => x.Name == moduleName)?.Id ?? 0;
    }
}
