using Contract.Common;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Services.Common
{
    /// <summary>
    /// Wraps one DbSet. Create, Update and Add only track changes, and nothing is written until a
    /// save.
    /// </summary>
    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly Entities.RepositoryContext _context;
        private readonly IUnitOfWork _unitOfWork;
        private readonly DbSet<T> _set;

        public Repository(Entities.RepositoryContext context, IUnitOfWork unitOfWork)
        {
            _context = context;
            _unitOfWork = unitOfWork;
            _set = context.Set<T>();
        }

        public IQueryable<T> Query() => _set;

        public IQueryable<T> GetQueryable(Expression<Func<T, bool>> expression) => _set.Where(expression);

        public IEnumerable<T> GetAll() => _set.ToList();

        /// <summary>
        /// Reads the property named Id by name, so T must map an int property called Id.
        /// </summary>
        public T GetById(int id) => _set.FirstOrDefault(x => EF.Property<int>(x, "Id") == id);

        public T Find(Expression<Func<T, bool>> expression) => _set.FirstOrDefault(expression);

        public IEnumerable<T> FindAll(Expression<Func<T, bool>> expression) => _set.Where(expression).ToList();

        public void Create(T entity) => _set.Add(entity);

        public void Update(T entity) => _set.Update(entity);

        public void Add(T entity) => Create(entity);

        /// <summary>
        /// Saves through the context directly, while SaveAsync goes through the unit of work.
        /// </summary>
        public void Save() => _context.SaveChanges();

        /// <summary>
        /// Only tracks the entity, and the returned task is already complete.
        /// </summary>
        public Task AddAsync(T entity)
        {
            Create(entity);
            return Task.CompletedTask;
        }

        public Task SaveAsync() => _unitOfWork.SaveAsync();
    }
}
