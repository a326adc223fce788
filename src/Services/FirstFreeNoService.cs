using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Services.Common;

namespace PeldaTec.Services
{
    public class FirstFreeNoService : RecordService<FirstFreeNo>, IFirstFreeNoService
    {
        public FirstFreeNoService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// LastNo of the module's row; null where the module has no row.
        /// </summary>
        public Task<int?> GetLastNoByModuleId(int moduleId)
        {
            return Task.FromResult(_repository.Find(x => x.ModulesId == moduleId)?.LastNo);
        }
    }
}
