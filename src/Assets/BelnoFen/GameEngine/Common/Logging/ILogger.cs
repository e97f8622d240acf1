/*
 * Declares a disposable logger: a severity threshold, a ShouldLog check, message and exception
 * writes, and a Find generic over logger types.
 */
using System;

namespace Assets.BelnoFen.GameEngine.Common.Logging
{
    public interface ILogger : IDisposable
    {
        LogSeverity MinSeverityToLog { get; set; }

        TLogger Find<TLogger>() where TLogger : class, ILogger;

        void LogException(Exception exception, string message);

        bool ShouldLog(LogSeverity severity);

        void Write(string message, LogSeverity severity = LogSeverity.Normal);

        void Write(LogEntry logEntry);
    }
}
