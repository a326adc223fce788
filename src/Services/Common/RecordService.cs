using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Helpers;
using System.Linq.Expressions;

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
            return Task.FromResult(query.Search(paginationBy.SearchBy).OrderBy(paginationBy.OrderBy).ToPage(paginationBy.PageIndex, paginationBy.PageSize));
        }

        /// <summary>
        /// One page of the records that are not deleted whose name (the column given) holds the common search,
        /// whatever its case.
        /// </summary>
        protected Task<(IEnumerable<T> list, int RecordCount)> Page(PaginationBy paginationBy, Expression<Func<T, string>> name)
        {
            string search = (paginationBy.CommonSearch ?? string.Empty).ToLower();
            // The search is read through a closure, so that the query takes it as a parameter.
            Expression<Func<string>> given = () => search;
            var holds = Expression.Lambda<Func<T, bool>>(Expression.Call(Expression.Call(name.Body, "ToLower", null), "Contains", null, given.Body), name.Parameters);
            return Page(_repository.Query().Where(x => !EF.Property<bool>(x, "IsDelete")).Where(holds), paginationBy);
        }

        /// <summary>The MasterEmployee that the user is.</summary>
        protected int? EmployeeOfUser(int? userId) => userId == null ? null : _unitOfWork.GetRepository<MasterEmployee>().Find(x => x.UserId == userId)?.Id;
    }
}
