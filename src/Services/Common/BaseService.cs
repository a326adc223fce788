using AutoMapper;
using Contract.Common;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using PeldaTec.Entities.Common;
using PeldaTec.WebApi.Helpers;
using Services.Common;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace PeldaTec.Services.Common
{
    /// <summary>
    /// The members that the master controllers share, over one master entity and its view models.
    /// </summary>
    public abstract class BaseService<TEntity, TViewVM, TCreateVM, TEditVM> : RecordService<TEntity>, IBaseService<TEntity, TViewVM, TCreateVM, TEditVM>
        where TEntity : BaseMasterEntity
    {
        protected readonly IMapper _mapper;
        private IDbContextTransaction _truncation;

        protected BaseService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// The records that the lists and GetDataById read: a master whose view shows its parent's
        /// name includes the parent here.
        /// </summary>
        protected virtual IQueryable<TEntity> Read() => _repository.Query();

        /// <summary>The records of the query in the order they were made, as view models of that type.</summary>
        protected List<TVM> List<TVM>(IQueryable<TEntity> query) => _mapper.Map<List<TVM>>(query.OrderBy(x => x.Id).ToList());

        /// <summary>
        /// One page of the query, the newest first (pages are counted from 1), with the count of all its records;
        /// the records become view models of that type, or what the map makes of them.
        /// </summary>
        protected PaginationResult<TVM> Page<TVM>(IQueryable<TEntity> query, int pageNumber, int pageSize, Func<IEnumerable<TEntity>, List<TVM>> map = null)
        {
            var (list, count) = query.OrderByDescending(x => x.Id).ToPage(Math.Max(pageNumber - 1, 0), pageSize);
            return new PaginationResult<TVM> { Items = map == null ? _mapper.Map<List<TVM>>(list) : map(list), TotalCount = count };
        }

        public virtual Task<List<TViewVM>> GetAllData()
        {
            return Task.FromResult(List<TViewVM>(Read().Where(x => !x.IsDelete)));
        }

        public virtual async Task<TViewVM> GetDataById(int id, int? editedBy = null)
        {
            TEntity entity = Read().FirstOrDefault(x => x.Id == id && !x.IsDelete);
            if (entity != null && editedBy != null)
            {
                await Change(id, record => record.EditingBy = editedBy);
                entity.EditingBy = editedBy;
            }
            return _mapper.Map<TViewVM>(entity);
        }

        public async Task CancelEditingById(int id, int userId)
        {
            await Change(id, entity =>
            {
                if (entity.EditingBy == userId)
                {
                    entity.EditingBy = null;
                }
            });
        }

        public virtual Task<PaginationResult<TViewVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId = null)
        {
            return Task.FromResult(Page<TViewVM>(Read().Where(x => !x.IsDelete && (userId == null || x.CreatedBy == userId)), pageNumber, pageSize));
        }

        public virtual Task<PaginationResult<TViewVM>> GetByFilterPagination(int pageNumber, int pageSize, object filter)
        {
            var query = Read().Where(x => !x.IsDelete);
            foreach (var field in filter?.GetType().GetProperties() ?? Array.Empty<System.Reflection.PropertyInfo>())
            {
                object value = field.GetValue(filter) is string text ? text.ToLower() : field.GetValue(filter);
                if (value == null || value as string == string.Empty)
                {
                    continue;
                }
                var x = Expression.Parameter(typeof(TEntity), "x");
                Expression column = Expression.Property(x, field.Name);
                // The value is read through a closure, so that the query takes it as a parameter.
                Expression<Func<object>> given = () => value;
                Expression parameter = Expression.Convert(given.Body, column.Type);
                Expression test = value is string
                    ? Expression.Call(Expression.Call(column, "ToLower", null), "Contains", null, parameter)
                    : Expression.Equal(column, parameter);
                query = query.Where(Expression.Lambda<Func<TEntity, bool>>(test, x));
            }
            return Task.FromResult(Page<TViewVM>(query, pageNumber, pageSize));
        }

        public Task<bool> Exists(Expression<Func<TEntity, bool>> expression)
        {
            return Task.FromResult(_repository.Query().Any(expression));
        }

        public Task<TEntity> FindByCondition(Expression<Func<TEntity, bool>> expression)
        {
            return Task.FromResult(_repository.Find(expression));
        }

        /// <summary>The record of the view model, whose [Required] fields are checked first, as made by the user now.</summary>
        protected TEntity New(TCreateVM createVM, int? userId)
        {
            Validator.ValidateObject(createVM, new ValidationContext(createVM), true);
            TEntity entity = _mapper.Map<TEntity>(createVM);
            entity.CreatedBy = userId;
            entity.CreatedDate = DateTime.Now;
            return entity;
        }

        public virtual Task Create(TCreateVM createVM, int? userId)
        {
            _repository.Create(New(createVM, userId));
            return Task.CompletedTask;
        }

        public virtual async Task Modify(TEditVM editVM, int? userId)
        {
            int id = _mapper.Map<TEntity>(editVM).Id;
            await Change(id, entity =>
            {
                _mapper.Map(editVM, entity);
                entity.ModifiedBy = userId;
                entity.ModifiedDate = DateTime.Now;
                entity.EditingBy = null;
            });
        }

        public async Task ToogleStatus(int id, bool isActive)
        {
            await Change(id, entity => entity.IsActive = isActive);
        }

        public async Task<bool?> Delete(int id)
        {
            TEntity entity = _repository.Find(x => x.Id == id && !x.IsDelete);
            if (entity == null)
            {
                return null;
            }
            if (entity.IsActive)
            {
                return false;
            }
            await Change(id, record => record.IsDelete = true);
            return true;
        }

        /// <summary>
        /// Empties the table in a transaction that the first save after which the table holds records commits;
        /// where no record is made, or that save fails, the table stays as it was.
        /// </summary>
        public async Task TruncateEntity(TEntity entity)
        {
            _truncation = await _unitOfWork.BeginTransactionAsync();
            await _repository.Query().ExecuteDeleteAsync();
        }

        public override async Task Save()
        {
            await base.Save();
            if (_truncation != null && _repository.Query().Any())
            {
                await _truncation.CommitAsync();
                _truncation = null;
            }
        }
    }
}
