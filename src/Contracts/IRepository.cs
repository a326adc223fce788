using System.Linq.Expressions;

namespace Contract.Common
{
    /// <summary>
    /// Data access for one entity type; queries are untracked, so Update attaches its entity.
    /// </summary>
    public interface IRepository<T> where T : class
    {
        IQueryable<T> Query();
        IQueryable<T> GetQueryable(Expression<Func<T, bool>> expression);
        IEnumerable<T> GetAll();
        T GetById(int id);
        T Find(Expression<Func<T, bool>> expression);
        IEnumerable<T> FindAll(Expression<Func<T, bool>> expression);
        void Create(T entity);
        void Update(T entity);
        /// <summary>The same as Create.</summary>
        void Add(T entity);
        /// <summary>Saves every change of the context the repository belongs to.</summary>
        void Save();
        /// <summary>The same as Create.</summary>
        Task AddAsync(T entity);
        /// <summary>The unit of work's SaveAsync: saves every change of the context, then lets go of what was saved.</summary>
        Task SaveAsync();
    }
}
