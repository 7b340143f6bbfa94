namespace ActionLib.Common.Logging
{
    /// <summary>
    /// Severity of a log message, lowest first; Logger.defaultLevel drops the ones below it.
    /// </summary>
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR,
    }
}
