namespace PeldaTec.Contracts
{
    public interface IFirstFreeNoService
    {
        /// <summary>The last number used for the module's documents; null where the module has none.</summary>
        Task<int?> GetLastNoByModuleId(int moduleId);
    }
}
