using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IModuleService
    {
        /// <summary>
        /// Returns module entities directly, not view models.
        /// </summary>
        Task<List<Modules>> GetAllData();
        Task<Modules> GetDataById(int id);
    }
}
