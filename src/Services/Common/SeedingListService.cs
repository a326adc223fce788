using Contract.Common;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;

namespace PeldaTec.Services.Common
{
    /// <summary>
    /// Lists every row of a seeding table in Id order, without filtering, as Id, Code and Value.
    /// </summary>
    public abstract class SeedingListService<T> : RecordService<T> where T : SeedingEntity
    {
        protected SeedingListService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        public Task<List<SeedingCommonDataVM>> GetAllData()
        {
            return Task.FromResult(_repository.Query().OrderBy(x => x.Id)
                .Select(x => new SeedingCommonDataVM { Id = x.Id, Code = x.Code, Value = x.Value }).ToList());
        }
    }
}
