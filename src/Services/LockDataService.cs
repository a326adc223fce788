using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services
{
    public class LockDataService : ILockDataService
    {
        private readonly IRepository<LockData> _lockDataRepository;
        private readonly IMapper _mapper;

        public LockDataService(IUnitOfWork unitOfWork, IMapper mapper)
        {
            _lockDataRepository = unitOfWork.GetRepository<LockData>();
            _mapper = mapper;
        }

        /// <summary>
        /// The employee's latest lock; null where it has none.
        /// </summary>
        public async Task<LockDataVM> GetLockData(int? masterEmployeeId)
        {
            LockData lockData = _lockDataRepository.Query().Where(x => x.MasterEmployeeId == masterEmployeeId)
                .OrderByDescending(x => x.Id).FirstOrDefault();
            return await Task.FromResult(_mapper.Map<LockDataVM>(lockData));
        }
    }
}
