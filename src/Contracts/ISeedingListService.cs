using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    /// <summary>
    /// A fixed list: all its rows.
    /// </summary>
    public interface ISeedingListService
    {
        Task<List<SeedingCommonDataVM>> GetAllData();
    }
}
