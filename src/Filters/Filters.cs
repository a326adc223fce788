/*
 * Two MVC filters. Log catches action exceptions and writes their message and stack trace to
 * Helpers.Logger, and its static AddLog labels a method name with the route's controller and
 * action. TokenVerify runs before an action: it takes the token from the Authorization header, has
 * the token service read its claims with the configured secret key, and then requires an exp claim
 * that lies in the future. It throws UnauthorizedAccessException at the first check that fails.
 */
using PeldaTec.WebApi.Helpers;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Options;
using System.Security.Claims;

namespace PeldaTec.WebApi.Filters
{
    [AttributeUsage(AttributeTargets.Class)]
    public class Log : ExceptionFilterAttribute
    {   
        private static readonly ILog Logfile = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

   /// <summary>
   /// Only logs: no Result is set and ExceptionHandled stays false, so the exception carries on to
   /// later handlers.
   /// </summary>
   public override void OnException(ExceptionContext Context)
        { 
            Helpers.Logger.Error(Context.Exception.Message + " - "+ Context.Exception.StackTrace);
        }

        public static string AddLog(string methodName, Microsoft.AspNetCore.Routing.RouteData routeData)
        {
            object controller = routeData.Values["controller"];
            object action = routeData.Values["action"];
            // With route values controller=Users and action=List, AddLog("Get", ...) returns "Get
            // controller:Users action:List"; a missing key formats as empty.
            string message = String.Format("{0} controller:{1} action:{2}", methodName, controller, action);
            return message;
        }

    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class TokenVerify : ActionFilterAttribute
    {
        global::Contracts.Common.ITokenService _tokenService;
        readonly AppSettings _appSettings;
        public TokenVerify(global::Contracts.Common.ITokenService tokenService, IOptions<AppSettings> appSettings )
        {
            _tokenService = tokenService;
            _appSettings = appSettings.Value;
        }


        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {

            var claimsIdentity = filterContext.HttpContext.User.Identity as ClaimsIdentity;
            // The last space-separated piece is kept, so "Bearer abc" yields "abc" and a bare
            // "abc" is used as is; a trailing space yields an empty token, which is rejected
            // below.
            var authToken = filterContext.HttpContext.Request.Headers["Authorization"].FirstOrDefault()?.Split(" ").Last();
            if (string.IsNullOrEmpty(authToken))
            {
                throw new UnauthorizedAccessException();
            }
            var Claims = _tokenService.GetPrincipalFromExpiredToken(authToken, _appSettings.SecretKey);
            if (Claims == null)
            {
                throw new UnauthorizedAccessException();
            }
            var val = Claims.Claims.FirstOrDefault(x => x.Type == "exp")?.Value;
            if (string.IsNullOrEmpty(val))
            {
                throw new UnauthorizedAccessException();
            }
            DateTime dtTime = ExtensionMethods.UnixTimeStampToDateTime(val);
            // Expiry is enforced here from the exp claim; a time exactly equal to now still
            // passes.
            if (dtTime < DateTime.Now)
            {
                throw new UnauthorizedAccessException();
            }
        }

    }
}
