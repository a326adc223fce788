namespace PeldaTec.Contracts
{
    /// <summary>
    /// Adds no members beyond the shared seeding list contract.
    /// </summary>
    public interface ISeedingDataService : ISeedingListService
    {
    }
}
