using PeldaTec.Entities.Common;

namespace PeldaTec.Services.Common
{
    public static class EffectiveFrom
    {
        /// <summary>
        /// The active records whose date has come, the latest first (of one date, the last added).
        /// </summary>
        public static IQueryable<T> InEffect<T>(this IQueryable<T> query) where T : BaseMasterEntity, IEffectiveFrom
        {
            return query.Where(x => x.IsActive && !x.IsDelete && x.EffectiveFrom.Date <= DateTime.Today)
                .OrderByDescending(x => x.EffectiveFrom).ThenByDescending(x => x.Id);
        }
    }
}
