/*
 * Hands info and error messages to one log4net logger, fetched for the LoggerManager type and
 * shared by every instance.
 */
using log4net;
using LoggerService.Interface;

namespace LoggerService
{
    /// <summary>
    /// Writes through log4net, configured once by PeldaTec.WebApi.Helpers.Logger.
    /// </summary>
    public class LoggerManager : ILoggerManager
    {
        /// <summary>
        /// Static readonly, so it is fetched once, when the class is first used, and never swapped
        /// afterwards.
        /// </summary>
        private static readonly ILog logger = PeldaTec.WebApi.Helpers.Logger.GetLogger(typeof(LoggerManager));

        public void LogInfo(string message) => logger.Info(message);

        public void LogError(string message) => logger.Error(message);
    }
}
