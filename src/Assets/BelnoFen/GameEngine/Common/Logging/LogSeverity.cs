namespace Assets.BelnoFen.GameEngine.Common.Logging
{
    /// <summary>
    /// Severity of a log message, from the least to the most severe: a logger writes the messages
    /// at or above its MinSeverityToLog.
    /// </summary>
    public enum LogSeverity
    {
        Trace,
        Debug,
        Dev,
        Info,
        Normal,
        Success,
        Important,
        Warning,
        Error
    }
}
