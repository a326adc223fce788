using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Services.Common;

namespace PeldaTec.Services
{
    public class ModuleService : RecordService<Modules>, IModuleService
    {
        public ModuleService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public Task<List<Modules>> GetAllData()
        {
            // No filter applies. Every module is returned, ordered by Id.
            return Task.FromResult(_repository.Query().OrderBy(x => x.Id).ToList());
        }

        /// <summary>
        /// Returns whatever the RecordService lookup by id gives.
        /// </summary>
        public async Task<Modules> GetDataById(int id)
        {
            return await GetById(id);
        }
    }
}
