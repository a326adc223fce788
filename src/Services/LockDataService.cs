using AutoMapper;
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using Services.Common;

namespace PeldaTec.Services
{
    public class LockDataService : RecordService<LockData>, ILockDataService
    {
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IMapper _mapper;

        public LockDataService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork)
        {
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _mapper = mapper;
        }

        /// <summary>
        /// The employee's latest lock; null where it has none.
        /// </summary>
        public Task<LockDataVM> GetLockData(int? masterEmployeeId)
        {
            // The highest Id counts as the latest lock.
            LockData lockData = _repository.Query().Where(x => x.MasterEmployeeId == masterEmployeeId)
                .OrderByDescending(x => x.Id).FirstOrDefault();
            return Task.FromResult(_mapper.Map<LockDataVM>(lockData));
        }

        /// <summary>
        /// Adds a lock for the employee that the user is; Save writes it.
        /// </summary>
        public async Task<LockDataVM> Create(LockDataVM lockDataVM, int? userId)
        {
            LockData lockData = _mapper.Map<LockData>(lockDataVM);
            // The employee comes from the user, not from the view model, so the user must have an
            // employee row.
            lockData.MasterEmployeeId = _employeeRepository.Find(x => x.UserId == userId).Id;
            // Stamped with local server time, not UTC.
            lockData.CreatedDate = DateTime.Now;
            await Add(lockData);
            return _mapper.Map<LockDataVM>(lockData);
        }
    }
}
