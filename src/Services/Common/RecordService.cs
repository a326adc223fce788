using Contract.Common;
using Entities.ViewModel;
using PeldaTec.WebApi.Exceptions;
using PeldaTec.WebApi.Helpers;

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

        public async Task Save()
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
        /// One page of a data table's query, in its order, with the count of all its rows.
        /// </summary>
        protected static Task<(IEnumerable<T> list, int RecordCount)> Page(IQueryable<T> query, PaginationBy paginationBy)
        {
            return Task.FromResult(query.OrderBy(paginationBy.OrderBy).ToPage(paginationBy.PageIndex, paginationBy.PageSize));
        }
    }
}
