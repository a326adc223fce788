namespace Contract.Common
{
    public interface IUnitOfWork
    {
        /// <summary>
        /// Gives one repository per entity type; SaveAsync writes their pending changes.
        /// </summary>
        IRepository<T> GetRepository<T>() where T : class;
        Task SaveAsync();
    }
}
