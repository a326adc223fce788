using System.Linq.Expressions;

namespace Contract.Common
{
    /// <summary>
    /// The shared master members, plus what the masters loaded from Excel call.
    /// </summary>
    public interface IExcelMasterService<TEntity, TViewVM, TCreateVM, TEditVM> : IBaseService<TEntity, TViewVM, TCreateVM, TEditVM> where TEntity : class
    {
        /// <summary>Empties the table before a full load.</summary>
        Task TruncateEntity(TEntity entity);
        Task<TEntity> FindByCondition(Expression<Func<TEntity, bool>> expression);
    }
}
