using PeldaTec.WebApi.Exceptions;

namespace PeldaTec.WebApi.Helpers
{
    public static class ExceptionMiddlewareExtensions
    {
        /// <summary>
        /// Answers an exception that a request throws with a ResponseHelper: 401 for
        /// UnauthorizedAccessException; else the ErrorCode that the exception carries (204 for
        /// RecordAlreadyExistException and RecoredNotExistsException), or 500. A code below 400
        /// goes out as HTTP 400, since an error answer carries a body.
        /// </summary>
        public static void ConfigureCustomExceptionMiddleware(this IApplicationBuilder app)
        {
            app.Use(async (context, next) =>
            {
                try
                {
                    await next();
                }
                catch (Exception ex)
                {
                    short status = ex is UnauthorizedAccessException
                        ? (short)StatusCodes.Status401Unauthorized
                        : InternalServerErrorException.Error(Convert.ToInt16(ex.Data["ErrorCode"]));
                    if (status == StatusCodes.Status500InternalServerError)
                    {
                        Logger.Error(ex.Message + " - " + ex.StackTrace);
                    }
                    context.Response.Clear();
                    context.Response.StatusCode = Math.Max(status, (short)StatusCodes.Status400BadRequest);
                    context.Response.ContentType = "application/json";
                    string message = ex is UnauthorizedAccessException ? "Unauthorized" : ex.Message;
                    await context.Response.WriteAsync(new ResponseHelper { Status = status, Message = message }.ToString());
                }
            });
        }
    }
}
