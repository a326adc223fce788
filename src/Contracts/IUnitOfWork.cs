using Microsoft.EntityFrameworkCore.Storage;

namespace Contract.Common
{
    public interface IUnitOfWork
    {
        IRepository<T> GetRepository<T>() where T : class;
        Task SaveAsync();
        /// <summary>Starts a transaction that the saves join until it is committed; where it is not, they are undone.</summary>
        Task<IDbContextTransaction> BeginTransactionAsync();
    }
}
