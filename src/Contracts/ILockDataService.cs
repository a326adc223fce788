using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface ILockDataService
    {
        /// <summary>
        /// The employee id may be null.
        /// </summary>
        Task<LockDataVM> GetLockData(int? masterEmployeeId);
        Task<LockDataVM> Create(LockDataVM lockDataVM, int? userId);
        Task Save();
    }
}
