using Entities.Models;

namespace Contracts
{
    /// <summary>
    /// Layouts are stored per user and page name.
    /// </summary>
    public interface ILayoutService
    {
        /// <summary>
        /// Inserts the layout, or updates it if one already exists.
        /// </summary>
        Task Upsert(Layout layout);
        Task<Layout> GetLayout(int userId, string pageName);
    }
}
