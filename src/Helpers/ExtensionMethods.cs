using PeldaTec.Entities.Models;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Claims;

namespace PeldaTec.WebApi.Helpers
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The principal of the last sign-in or refresh.
        /// </summary>
        public static ClaimsPrincipal LoggedInUser { get; set; }

        /// <summary>
        /// The principal's user id (its NameIdentifier claim) as T.
        /// </summary>
        public static T GetLoggedInUserId<T>(this ClaimsPrincipal principal)
        {
            return (T)Convert.ChangeType(principal.FindFirstValue(ClaimTypes.NameIdentifier), typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a Unix time in seconds, as a token's "exp" claim holds it, to local time.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(string unixTimeStamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(long.Parse(unixTimeStamp, CultureInfo.InvariantCulture)).LocalDateTime;
        }

        /// <summary>
        /// The time until which the principal's refresh token may be used: its access token's
        /// expiry plus the access token's lifetime again.
        /// </summary>
        public static string GetLoggedInUserRefreshDuration(ClaimsPrincipal principal)
        {
            DateTime notBefore = UnixTimeStampToDateTime(principal.FindFirstValue("nbf"));
            DateTime expires = UnixTimeStampToDateTime(principal.FindFirstValue("exp"));
            return expires.Add(expires - notBefore).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text of the value's Description attribute, or its name where it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }

        public static User WithoutPassword(this User user)
        {
            user.Password = null;
            return user;
        }

        /// <summary>
        /// Orders by a data table's "Column dir" list, such as "UserName asc,Id desc"; names that
        /// are no property of T are passed over.
        /// </summary>
        public static IQueryable<T> OrderBy<T>(this IQueryable<T> query, string orderBy)
        {
            bool first = true;
            foreach (string part in (orderBy ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] words = part.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                PropertyInfo property = typeof(T).GetProperty(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    continue;
                }
                ParameterExpression parameter = Expression.Parameter(typeof(T), "x");
                LambdaExpression key = Expression.Lambda(Expression.Property(parameter, property), parameter);
                bool descending = words.Length > 1 && words[1].Equals("desc", StringComparison.OrdinalIgnoreCase);
                string method = (first ? "OrderBy" : "ThenBy") + (descending ? "Descending" : string.Empty);
                query = (IQueryable<T>)query.Provider.CreateQuery(Expression.Call(typeof(Queryable), method,
                    new[] { typeof(T), property.PropertyType }, query.Expression, Expression.Quote(key)));
                first = false;
            }
            return query;
        }

        /// <summary>
        /// One page of a query, with the count of all its rows.
        /// </summary>
        public static (IEnumerable<T> list, int RecordCount) ToPage<T>(this IQueryable<T> query, int pageIndex, int pageSize)
        {
            int count = query.Count();
            return (query.Skip(pageIndex * pageSize).Take(pageSize).ToList(), count);
        }
    }
}
