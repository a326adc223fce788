using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Common;
using PeldaTec.WebApi.Helpers;
using System.Linq.Expressions;

namespace PeldaTec.Services.Common
{
    /// <summary>
    /// The shared master base, plus what the masters loaded from Excel call: emptying the table
    /// before a full load, finding one record, and a filtered page.
    /// </summary>
    public abstract class ExcelMasterService<TEntity, TViewVM, TCreateVM, TEditVM> : BaseService<TEntity, TViewVM, TCreateVM, TEditVM>
        where TEntity : BaseMasterEntity
    {
        protected ExcelMasterService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
        }

        /// <summary>
        /// Deletes every row of the entity's table.
        /// </summary>
        public async Task TruncateEntity(TEntity entity)
        {
            await _repository.Query().ExecuteDeleteAsync();
        }

        public Task<TEntity> FindByCondition(Expression<Func<TEntity, bool>> expression)
        {
            return Task.FromResult(_repository.Find(expression));
        }

        /// <summary>
        /// One page, newest first, of the records that are not deleted and whose columns hold the
        /// given filter values, whatever the case; a filter without a value takes every record.
        /// </summary>
        protected Task<PaginationResult<TViewVM>> PageWhere(int pageNumber, int pageSize, params (Expression<Func<TEntity, string>> column, string value)[] filters)
        {
            var query = _repository.Query().Where(x => !x.IsDelete);
            foreach (var (column, value) in filters.Where(x => !string.IsNullOrEmpty(x.value)))
            {
                var lower = Expression.Call(column.Body, nameof(string.ToLower), null);
                var contains = Expression.Call(lower, nameof(string.Contains), null, Expression.Constant(value.ToLower()));
                query = query.Where(Expression.Lambda<Func<TEntity, bool>>(contains, column.Parameters));
            }
            var (list, count) = query.OrderByDescending(x => x.Id).ToPage(Math.Max(pageNumber - 1, 0), pageSize);
            return Task.FromResult(new PaginationResult<TViewVM> { Items = _mapper.Map<List<TViewVM>>(list), TotalCount = count });
        }
    }
}
