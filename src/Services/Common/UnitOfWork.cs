using Contract.Common;
using Microsoft.EntityFrameworkCore.Storage;

namespace Services.Common
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly Entities.RepositoryContext _context;

        public UnitOfWork(Entities.RepositoryContext context)
        {
            _context = context;
        }

        public IRepository<T> GetRepository<T>() where T : class => new Repository<T>(_context, this);

        /// <summary>
        /// Saves, then lets go of what was saved, so that a later update in the same request can
        /// attach its own copy of a record.
        /// </summary>
        public async Task SaveAsync()
        {
            await _context.SaveChangesAsync();
            _context.ChangeTracker.Clear();
        }

        public Task<IDbContextTransaction> BeginTransactionAsync() => _context.Database.BeginTransactionAsync();
    }
}
