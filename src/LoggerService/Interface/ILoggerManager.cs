namespace LoggerService.Interface
{
    /// <summary>
    /// Logging contract with one method for information and one for errors.
    /// </summary>
    public interface ILoggerManager
    {
        void LogInfo(string message);
        void LogError(string message);
    }
}
