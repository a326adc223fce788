using log4net;
using log4net.Config;
using System.Reflection;

namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// log4net, written to the console.
    /// </summary>
    public static class Logger
    {
        private static readonly ILog log;

        static Logger()
        {
            // Runs once, in the static constructor, before the shared logger is taken.
            // BasicConfigurator sends output to the console.
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetExecutingAssembly()));
            log = LogManager.GetLogger(typeof(Logger));
        }

        /// <summary>
        /// Returns a logger named for the given type, not the shared one behind Error.
        /// </summary>
        public static ILog GetLogger(Type type) => LogManager.GetLogger(type);

        public static void Error(string message) => log.Error(message);
    }
}
