using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Helpers;
using System.Linq.Expressions;
using System.Reflection;

namespace Services.Common
{
    /// <summary>
    /// Reads and writes the records of one entity through its repository.
    /// </summary>
    public abstract class RecordService<T> where T : class
    {
        protected readonly IUnitOfWork _unitOfWork;
        protected readonly IRepository<T> _repository;

        protected RecordService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
            _repository = unitOfWork.GetRepository<T>();
        }

        public Task<T> GetById(int id)
        {
            return Task.FromResult(_repository.GetById(id));
        }

        public Task Add(T entity)
        {
            _repository.Create(entity);
            return Task.CompletedTask;
        }

        public Task Edit(T entity)
        {
            _repository.Update(entity);
            return Task.CompletedTask;
        }

        public virtual async Task Save()
        {
            await _unitOfWork.SaveAsync();
        }

        /// <summary>
        /// Changes one record and saves it; a record that does not exist is refused.
        /// </summary>
        protected async Task Change(int id, Action<T> change)
        {
            T entity = _repository.GetById(id) ?? throw new RecoredNotExistsException(StatusMessages.NotFound);
            change(entity);
            _repository.Update(entity);
            await _unitOfWork.SaveAsync();
        }

        /// <summary>
        /// One page of a data table's query, of the rows that hold its column searches, in its order, with the count of all of them.
        /// </summary>
        protected static Task<(IEnumerable<T> list, int RecordCount)> Page(IQueryable<T> query, PaginationBy paginationBy)
        {
            // A column search names a property of the record, whatever its case; other names are passed over.
            foreach (var column in paginationBy.SearchBy?.SelectMany(x => x.ColumnWiseSearching ?? new()) ?? Enumerable.Empty<ColumnWiseSearching>())
            {
                var property = typeof(T).GetProperty(column.ColumnName ?? string.Empty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null)
                {
                    var x = Expression.Parameter(typeof(T), "x");
                    Expression text = Expression.Property(x, property);
                    query = Holding(query, Expression.Lambda<Func<T, string>>(property.PropertyType == typeof(string) ? text : Expression.Call(text, "ToString", null), x), column.SearchValue);
                }
            }
            return Task.FromResult(query.OrderBy(paginationBy.OrderBy).ToPage(paginationBy.PageIndex, paginationBy.PageSize));
        }

        /// <summary>The rows whose text (the column given) holds the search, whatever its case.</summary>
        private static IQueryable<T> Holding(IQueryable<T> query, Expression<Func<T, string>> text, string search)
        {
            search = (search ?? string.Empty).ToLower();
            // The search is read through a closure, so that the query takes it as a parameter.
            Expression<Func<string>> given = () => search;
            return query.Where(Expression.Lambda<Func<T, bool>>(Expression.Call(Expression.Call(text.Body, "ToLower", null), "Contains", null, given.Body), text.Parameters));
        }

        /// <summary>
        /// One page of the records that are not deleted whose name (the column given) holds the common search,
        /// whatever its case.
        /// </summary>
        protected Task<(IEnumerable<T> list, int RecordCount)> Page(PaginationBy paginationBy, Expression<Func<T, string>> name)
        {
            return Page(Holding(_repository.Query().Where(x => !EF.Property<bool>(x, "IsDelete")), name, paginationBy.CommonSearch), paginationBy);
        }

        /// <summary>The MasterEmployee that the user is.</summary>
        protected int? EmployeeOfUser(int? userId) => userId == null ? null : _unitOfWork.GetRepository<MasterEmployee>().Find(x => x.UserId == userId)?.Id;
    }
}
