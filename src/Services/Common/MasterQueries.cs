using PeldaTec.Entities.Common;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services.Common
{
    /// <summary>
    /// The queries that masters of one kind share.
    /// </summary>
    public static class MasterQueries
    {
        /// <summary>
        /// The active records whose date has come, the latest first (of one date, the last added).
        /// </summary>
        public static IQueryable<T> InEffect<T>(this IQueryable<T> query) where T : BaseMasterEntity, IEffectiveFrom
        {
            return query.Where(x => x.IsActive && !x.IsDelete && x.EffectiveFrom.Date <= DateTime.Today)
                .OrderByDescending(x => x.EffectiveFrom).ThenByDescending(x => x.Id);
        }

        /// <summary>
        /// The active records, by name, for a drop-down list.
        /// </summary>
        public static List<SelectionDataVM> Selection<T>(this IQueryable<T> query) where T : BaseMasterEntity, INamed
        {
            return query.Where(x => x.IsActive && !x.IsDelete).OrderBy(x => x.Name)
                .Select(x => new SelectionDataVM { Id = x.Id, Name = x.Name }).ToList();
        }
    }
}
