using Entities.ViewModel;
using System.Linq.Expressions;

namespace Contract.Common
{
    /// <summary>
    /// What the master controllers share that needs only the entity.
    /// </summary>
    public interface IBaseService<TEntity> where TEntity : class
    {
        Task<bool> Exists(Expression<Func<TEntity, bool>> expression);
        Task<TEntity> FindByCondition(Expression<Func<TEntity, bool>> expression);
        Task CancelEditingById(int id, int userId);
        Task ToogleStatus(int id, bool isActive);
        /// <summary>Null where there is no record, false where it is active, else true: it is marked deleted.</summary>
        Task<bool?> Delete(int id);
        Task Save();
        /// <summary>Removes every row of the entity's table; the entity names the table.</summary>
        Task TruncateEntity(TEntity entity);
    }

    /// <summary>
    /// What the master controllers share, in the view models of one master.
    /// </summary>
    public interface IBaseService<TEntity, TViewVM, TCreateVM, TEditVM> : IBaseService<TEntity> where TEntity : class
    {
        Task<List<TViewVM>> GetAllData();
        /// <summary>With editedBy, the record is marked as being edited by that user.</summary>
        Task<TViewVM> GetDataById(int id, int? editedBy = null);
        /// <summary>With a user id, only the records that user created.</summary>
        Task<PaginationResult<TViewVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null);
        /// <summary>Each field of the filter that is given narrows the list to the records whose
        /// property of that name equals it (text: contains it, in any case).</summary>
        Task<PaginationResult<TViewVM>> GetByFilterPagination(int pageNumber, int pageSize, object filter);
        /// <summary>Refuses a view model that breaks its validation attributes.</summary>
        Task Create(TCreateVM createVM, int? userId);
        /// <summary>Saves the change and ends the editing.</summary>
        Task Modify(TEditVM editVM, int? userId);
    }
}
