/*
 * Provides the logging chain used through ILogger: end sinks derived from BaseLogger, plus
 * wrappers that decorate another ILogger. The sinks are ConsoleLogger, FileLogger and NullLogger.
 * The wrappers prefix messages (AppendingLoggerWrapper), move writing to a background thread
 * (AsyncLoggerWrapper) or fan out to several loggers (CombiningLoggerWrapper). Every Write(string,
 * severity) drops messages below MinSeverityToLog, and the wrappers with their own threshold also
 * push that setting down to their inner loggers. Find<TLogger> walks the chain to locate a
 * specific logger. Dispose is idempotent in every class here. A wrapper disposes its inner loggers
 * always (async), or only when asked (appending, combining).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Utils;

namespace Assets.BelnoFen.GameEngine.Common.Logging
{
    /// <summary>
    /// Prefixes StringToAppend to every message before passing it to the wrapped logger. It has no
    /// threshold of its own: MinSeverityToLog reads and writes the inner logger's value.
    /// </summary>
    [DebuggerStepThrough]
    [DebuggerNonUserCode]
    public class AppendingLoggerWrapper : ILogger, IDisposable
    {
        private readonly ILogger logger;

        /// <summary>
        /// When false, Dispose leaves the wrapped logger alive so it can keep being used elsewhere.
        /// </summary>
        private readonly bool isDisposeLogger;

        private bool isDisposed;

        public AppendingLoggerWrapper(ILogger logger, string stringToAppend, bool isDisposeLogger = false)
        {
            this.StringToAppend = stringToAppend;
            this.logger = logger;
            this.isDisposeLogger = isDisposeLogger;
        }

        /// <summary>
        /// The finalizer goes through the same Dispose, so the inner logger is disposed from here
        /// only when isDisposeLogger was set.
        /// </summary>
        ~AppendingLoggerWrapper()
        {
            this.Dispose();
        }

        public LogSeverity MinSeverityToLog
        {
            get
            {
                return this.logger.MinSeverityToLog;
            }

            set
            {
                this.logger.MinSeverityToLog = value;
            }
        }

        public string StringToAppend { get; set; }

        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;

            if (this.isDisposeLogger)
            {
                this.logger.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns this wrapper when it already is a TLogger, otherwise asks the wrapped logger.
        /// The search ends at the first match down the chain.
        /// </summary>
        public TLogger Find<TLogger>() where TLogger : class, ILogger
        {
            var result = this as TLogger;
            if (result == null)
            {
                result = this.logger.Find<TLogger>();
            }

            return result;
        }

        public void LogException(Exception exception, string message)
        {
            var exceptionString = BaseLogger.GetExceptionString(exception);
            // Goes through this wrapper's Write, so the exception text also receives the prefix.
            this.Write(message + Environment.NewLine + exceptionString, LogSeverity.Error);
        }

        public bool ShouldLog(LogSeverity severity)
        {
            return this.logger.ShouldLog(severity);
        }

        public void Write(string message, LogSeverity severity)
        {
            if (severity < this.MinSeverityToLog)
            {
                return;
            }

            WriteInternal(message, severity);
        }

        public void Write(LogEntry logEntry)
        {
            if (logEntry.Severity < this.MinSeverityToLog)
            {
                return;
            }

            // LogEntry is a struct, so this changes only the local copy. The caller's entry keeps
            // its original message.
            logEntry.Message = this.StringToAppend + logEntry.Message;

            try
            {
                this.logger.Write(logEntry);
            }
            catch (Exception ex)
            {
                // Failures of the inner logger are reported to the console and swallowed, so
                // logging never throws into the caller.
                Console.WriteLine($"Error with appending logger: {BaseLogger.GetExceptionString(ex)}");
            }
        }

        /// <summary>
        /// Stamps the entry with the current time here, before it reaches the inner logger.
        /// </summary>
        private void WriteInternal(string message, LogSeverity severity, string networkConnectionAddress = null)
        {
            try
            {
                message = this.StringToAppend + message;
                this.logger.Write(new LogEntry(message, DateTime.Now, severity, networkConnectionAddress));
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error with appending logger{BaseLogger.GetExceptionString(ex)}");
            }
        }
    }

    /// <summary>
    /// Decouples callers from the inner logger's speed. Write only enqueues under a lock and
    /// signals, while a background thread drains the queue and writes to the inner logger. Entries
    /// are written in the order they were enqueued.
    /// </summary>
    public class AsyncLoggerWrapper : ILogger, IDisposable
    {
        /// <summary>
        /// Batch buffer owned by the writer thread. Entries are moved here so the inner logger runs
        /// without holding the queue lock.
        /// </summary>
        private readonly List<LogEntry> logWriteNow = new List<LogEntry>();

        private readonly Queue<LogEntry> logWriteQueue = new Queue<LogEntry>();

        private readonly ILogger logger;

        /// <summary>
        /// Auto-reset, so several Write calls before the thread wakes collapse into one wake-up.
        /// Nothing is lost, because the thread drains the whole queue each time.
        /// </summary>
        private readonly AutoResetEvent signalEvent = new AutoResetEvent(false);

        private readonly AutoResetEvent stopEvent = new AutoResetEvent(false);

        private readonly Thread writeThread;

        private bool isDisposed;

        private LogSeverity minSeverityToLog;

        public AsyncLoggerWrapper(ILogger logger)
        {
            this.logger = logger;

            // A background thread, so it does not keep the process alive on its own. The invariant
            // culture makes anything formatted on this thread locale-independent.
            this.writeThread = new Thread(this.WriteThreadCycle)
                               {
                                   CurrentCulture = CultureInfo.InvariantCulture,
                                   Name = "AsyncLoggerWrapper thread",
                                   IsBackground = true
                               };
            this.writeThread.Start();
        }

        ~AsyncLoggerWrapper()
        {
            this.Dispose();
        }

        /// <summary>
        /// Kept locally for the fast filter in Write and ShouldLog, and also pushed to the inner
        /// logger so both thresholds agree.
        /// </summary>
        public LogSeverity MinSeverityToLog
        {
            get
            {
                return this.minSeverityToLog;
            }

            set
            {
                this.minSeverityToLog = value;
                this.logger.MinSeverityToLog = value;
            }
        }

        /// <summary>
        /// Order matters. First signal stop and join the thread, so that no batch is running. Then
        /// flush whatever was still queued on the calling thread. Only then dispose the inner
        /// logger, which is always disposed here.
        /// </summary>
        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;
            this.stopEvent.Set();
            this.writeThread.Join();

            lock (this.logWriteQueue)
            {
                // Entries enqueued after the thread stopped are written here synchronously, so
                // nothing accepted by Write is dropped on shutdown.
                foreach (var logEntry in this.logWriteQueue)
                {
                    try
                    {
                        this.WriteLogEntryToInnerLogger(logEntry);
                    }
                    catch
                    {
                    }
                }

                this.logWriteQueue.Clear();
            }

            this.logger.Dispose();

            GC.SuppressFinalize(this);
        }

        public TLogger Find<TLogger>() where TLogger : class, ILogger
        {
            var result = this as TLogger;
            if (result == null)
            {
                result = this.logger.Find<TLogger>();
            }

            return result;
        }

        public void LogException(Exception exception, string message)
        {
            var exceptionString = GetExceptionString(exception);
            // Unlike the other loggers, no new line is inserted after message, but the exception
            // text itself starts with one.
            this.Write(message + exceptionString, LogSeverity.Error);
        }

        public bool ShouldLog(LogSeverity severity)
        {
            return severity >= this.MinSeverityToLog;
        }

        public void Write(string message, LogSeverity severity)
        {
            if (severity < this.MinSeverityToLog)
            {
                return;
            }

            this.WriteInternal(message, severity);
        }

        public void Write(LogEntry logEntry)
        {
            // After Dispose, entries are echoed to the console instead of queued, because no
            // thread would ever drain them.
            if (this.isDisposed)
            {
                Console.WriteLine("Logger is disposed. Log message: " + logEntry.Message);
                return;
            }

            if (logEntry.Severity < this.MinSeverityToLog)
            {
                return;
            }

            lock (this.logWriteQueue)
            {
                this.logWriteQueue.Enqueue(logEntry);
            }

            this.signalEvent.Set();
        }

        /// <summary>
        /// Formats only the outermost exception: type, message and stack trace. Inner exceptions
        /// are not included, unlike BaseLogger.GetExceptionString.
        /// </summary>
        private static string GetExceptionString(Exception ex)
        {
            return $"{Environment.NewLine}Exception {ex.GetType().FullName}: {ex.Message}{Environment.NewLine}"
                   + $"   -------------------------stack-------------------------{Environment.NewLine}"
                   + $"{ex.StackTrace}";
        }

        /// <summary>
        /// The timestamp is taken at enqueue time, so delayed background writing doesn't change the
        /// logged time.
        /// </summary>
        private void WriteInternal(string message, LogSeverity severity, string networkConnectionAddress = null)
        {
            this.Write(new LogEntry(message, DateTime.Now, severity, networkConnectionAddress));
        }

        private void WriteLogEntryToInnerLogger(LogEntry logEntry)
        {
            try
            {
                this.logger.Write(logEntry);
            }
            catch (Exception)
            {
                Console.WriteLine("Error with async logging");
            }
        }

        /// <summary>
        /// Writer loop. It waits on both events and, after each batch, drains the queue into
        /// logWriteNow under the lock, then writes it outside the lock.
        /// </summary>
        private void WriteThreadCycle()
        {
            var events = new WaitHandle[] { this.stopEvent, this.signalEvent };
            try
            {
                var isLoopAvailable = true;
                do
                {
                    // wait for signal event first
                    if (WaitHandle.WaitAny(events) == 0)
                    {
                        // stop event signaled
                        isLoopAvailable = false;
                        return;
                    }

                    lock (this.logWriteQueue)
                    {
                        this.logWriteNow.AddRange(this.logWriteQueue);
                        this.logWriteQueue.Clear();
                    }

                    foreach (var logEntry in this.logWriteNow)
                    {
                        try
                        {
                            this.WriteLogEntryToInnerLogger(logEntry);
                        }
                        catch
                        {
                        }
                    }

                    this.logWriteNow.Clear();

                    // Also ends the loop if Dispose was called while a batch was being written.
                    if (this.isDisposed)
                    {
                        return;
                    }
                }
                while (isLoopAvailable);
            }
            catch (ThreadAbortException) // ignore it
            {
            }
        }
    }

    /// <summary>
    /// Common base for sinks. It supplies severity filtering, exception formatting and a default
    /// line layout. Subclasses implement only the four-argument WriteInternal and Dispose.
    /// </summary>
    [DebuggerNonUserCode]
    [DebuggerStepThrough]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public abstract class BaseLogger : ILogger, IDisposable
    {
        /// <summary>
        /// Protected so that subclass constructors can set the starting threshold directly, without
        /// triggering OnLogSeverityChanged.
        /// </summary>
        protected LogSeverity minSeverityToLog;

        protected BaseLogger()
        {
        }

        ~BaseLogger()
        {
            this.Dispose();
        }

        public LogSeverity MinSeverityToLog
        {
            get
            {
                return this.minSeverityToLog;
            }

            set
            {
                // Setting the same value again is a no-op, so the change notice is logged only on
                // real changes.
                if (this.minSeverityToLog == value)
                {
                    return;
                }

                this.minSeverityToLog = value;
                this.OnLogSeverityChanged();
            }
        }

        /// <summary>
        /// For a chain of inner exceptions, formats each one from the outermost inward, one block
        /// per exception. Without an inner exception it returns a single block with no trailing new
        /// line.
        /// </summary>
        public static string GetExceptionString(Exception ex)
        {
            if (ex.InnerException == null)
            {
                return GetSimpleExceptionString(ex);
            }

            var b = new StringBuilder();
            do
            {
                b.AppendLine(GetSimpleExceptionString(ex));
                ex = ex.InnerException;
            }
            while (ex != null);

            return b.ToString();
        }

        /// <summary>
        /// A sink is the end of a chain, so only the logger itself is checked.
        /// </summary>
        public TLogger Find<TLogger>() where TLogger : class, ILogger
        {
            return this as TLogger;
        }

        public void LogException(Exception exception, string message)
        {
            var exceptionString = GetExceptionString(exception);
            this.Write(message + Environment.NewLine + exceptionString, LogSeverity.Error);
        }

        public bool ShouldLog(LogSeverity severity)
        {
            return severity >= this.MinSeverityToLog;
        }

        public void Write(string message, LogSeverity severity)
        {
            if (severity < this.MinSeverityToLog)
            {
                return;
            }

            this.WriteInternal(message, severity);
        }

        /// <summary>
        /// Does not check MinSeverityToLog. Entries written this way reach the sink even below its
        /// threshold, while the string overload filters.
        /// </summary>
        public void Write(LogEntry logEntry)
        {
            this.WriteInternal(logEntry.Message, logEntry.Date, logEntry.Severity, logEntry.NetworkConnectionAddress);
        }

        public abstract void Dispose();

        /// <summary>
        /// Adds the date stamp (pattern `d.M.yy HH:mm:ss.ffff`), a space and the severity tag in
        /// front of the message. It appends the network address on its own line when given, and
        /// always ends with a new line.
        /// </summary>
        protected string DefaultFormat(
            StringBuilder messageStringBuilder,
            LogSeverity severity,
            DateTime dateTime,
            string networkConnectionAddress)
        {
            messageStringBuilder.Prepend(this.GetSeverityString(severity));
            messageStringBuilder.Prepend(" ");
            messageStringBuilder.Prepend(dateTime.ToString("d.M.yy HH:mm:ss.ffff"));
            if (networkConnectionAddress != null)
            {
                messageStringBuilder.Append(Environment.NewLine);
                messageStringBuilder.Append(networkConnectionAddress);
            }

            messageStringBuilder.Append(Environment.NewLine);

            return messageStringBuilder.ToString();
        }

        protected string GetSeverityString(LogSeverity severity)
        {
            switch (severity)
            {
                case LogSeverity.Debug:
                    return "[DBG] ";
                case LogSeverity.Info:
                    return "[INF] ";
                case LogSeverity.Important:
                    return "[IMP] ";
                case LogSeverity.Error:
                    return "[ERR] ";
                case LogSeverity.Dev:
                    return "[DEV] ";
                default:
                    // Unknown values fall back to the enum name, without brackets or the trailing
                    // space of the known tags.
                    return severity.ToString();
            }
        }

        /// <summary>
        /// Writes through WriteInternal, which skips the threshold check, so this Dev-level notice
        /// is emitted whatever the new level is.
        /// </summary>
        protected virtual void OnLogSeverityChanged()
        {
            this.WriteInternal("Current log severity: " + this.minSeverityToLog, LogSeverity.Dev);
        }

        protected abstract void WriteInternal(
            string message,
            DateTime dateTime,
            LogSeverity severity,
            string networkConnectionAddress = null);

        /// <summary>
        /// Convenience overload used by subclasses for their own notices. It stamps the current
        /// time and, like every WriteInternal, does no severity filtering.
        /// </summary>
        protected void WriteInternal(string message, LogSeverity severity, string networkConnectionAddress = null)
        {
            this.WriteInternal(message, DateTime.Now, severity, networkConnectionAddress);
        }

        private static string GetSimpleExceptionString(Exception ex)
        {
            return $"{Environment.NewLine}Exception {ex.GetType().FullName}: {ex.Message}{Environment.NewLine}"
                   + $"   -------------------------stack-------------------------{Environment.NewLine}"
                   + $"{ex.StackTrace}";
        }
    }

    /// <summary>
    /// Fans every message out to all wrapped loggers, in array order. Its own threshold is checked
    /// first, and then each inner logger applies its own threshold too.
    /// </summary>
    [DebuggerStepThrough]
    [DebuggerNonUserCode]
    public class CombiningLoggerWrapper : ILogger, IDisposable
    {
        private readonly ILogger[] loggers;

        private bool isDisposed;

        private LogSeverity minSeverityToLog;

        public CombiningLoggerWrapper(ILogger[] loggers, bool disposeLoggers)
        {
            this.DisposeLoggers = disposeLoggers;
            this.loggers = loggers;
        }

        ~CombiningLoggerWrapper()
        {
            this.Dispose();
        }

        public bool DisposeLoggers { get; set; }

        public LogSeverity MinSeverityToLog
        {
            get
            {
                return this.minSeverityToLog;
            }

            set
            {
                // Overwrites every inner logger's threshold, so all members share one level after
                // each assignment.
                this.minSeverityToLog = value;
                foreach (var logger in this.loggers)
                {
                    logger.MinSeverityToLog = value;
                }
            }
        }

        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;

            if (this.DisposeLoggers)
            {
                foreach (var logger in this.loggers)
                {
                    logger.Dispose();
                }
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the wrapper itself, or the first match found by searching the inner loggers in
        /// array order, or null.
        /// </summary>
        public TLogger Find<TLogger>() where TLogger : class, ILogger
        {
            var result = this as TLogger;
            if (result != null)
            {
                return result;
            }

            foreach (var logger in this.loggers)
            {
                result = logger.Find<TLogger>();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public void LogException(Exception exception, string message)
        {
            // Not filtered here, because each inner logger's LogException does its own filtering
            // through Write.
            foreach (var logger in this.loggers)
            {
                logger.LogException(exception, message);
            }
        }

        public bool ShouldLog(LogSeverity severity)
        {
            return severity >= this.MinSeverityToLog;
        }

        public void Write(string message, LogSeverity severity)
        {
            if (severity < this.MinSeverityToLog)
            {
                return;
            }

            foreach (var logger in this.loggers)
            {
                logger.Write(message, severity);
            }
        }

        public void Write(LogEntry logEntry)
        {
            if (logEntry.Severity < this.MinSeverityToLog)
            {
                return;
            }

            foreach (var logger in this.loggers)
            {
                logger.Write(logEntry);
            }
        }
    }

    /// <summary>
    /// Sends formatted lines to the Unity console, picking the console method by severity.
    /// </summary>
    public class ConsoleLogger : BaseLogger
    {
        private readonly bool isSuppressed;

        private readonly ConsoleColor savedConsoleForegroundColor;

        public ConsoleLogger(LogSeverity minSeverityToLog = LogSeverity.Info)
        {
            this.minSeverityToLog = minSeverityToLog;
        }

        public override void Dispose()
        {
            // there is nothing to dispose
        }

        protected override void WriteInternal(
            string message,
            DateTime date,
            LogSeverity severity,
            string networkConnectionAddress = null)
        {
            if (this.isSuppressed)
            {
                return;
            }

            message = this.DefaultFormat(new StringBuilder(message), severity, date, networkConnectionAddress);
            
            {
                // Error and Dev both go to LogError, Important to LogWarning, and every other
                // level to Log.
                switch (severity)
                {
                    case LogSeverity.Error:
                    case LogSeverity.Dev:
                        UnityEngine.Debug.LogError(message);
                        break;
                        
                    case LogSeverity.Important:
                        UnityEngine.Debug.LogWarning(message);
                        break;
                        
                    default:
                        UnityEngine.Debug.Log(message);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Appends formatted lines to a file whose name carries the time the file was opened. A
    /// periodic timer flushes the stream. After a write failure, the file is reopened once and the
    /// write retried. All stream access is serialized on logFileLock.
    /// </summary>
    public class FileLogger : BaseLogger
    {
        public const string DateTimeFormat = "yyyy-MM-dd_HH-mm";

        /// <summary>
        /// Read only in the constructor, after field initializers have run, so this default sets
        /// the flush period. Changing it later doesn't affect the running timer.
        /// </summary>
        public TimeSpan FlushTimerPeriod = TimeSpan.FromSeconds(30);

        private readonly object logFileLock = new object();

        private readonly string logFileNameFormat;

        private readonly string logFolderAbsolutePath;

        private Timer flushTimer;

        private bool isDisposed;

        /// <summary>
        /// Guards the retry in WriteInternal so that a failure during the retry does not recurse
        /// again.
        /// </summary>
        private bool isReconnecting;

        private FileStream logFile;

        public FileLogger(
            string logFolderAbsolutePath,
            string logFileNameFormat,
            LogSeverity minSeverityToLog = LogSeverity.Info)
        {
            this.logFolderAbsolutePath = logFolderAbsolutePath;
            this.logFileNameFormat = logFileNameFormat;
            this.minSeverityToLog = minSeverityToLog;

            // The file is opened before the timer starts, so the first flush always finds a
            // stream.
            this.OpenLogFile();
            this.flushTimer = new Timer(
                this.FlushFileByTimer,
                null,
                this.FlushTimerPeriod,
                this.FlushTimerPeriod);
        }

        /// <summary>
        /// Raised when reopening the log file after a write failure also fails.
        /// </summary>
        public event EventHandler OnFail;

        ~FileLogger()
        {
            this.Dispose();
        }

        public override void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;

            // The closing notice is written while the lock is already held. Monitor locks are
            // re-entrant, so the nested lock inside WriteInternal does not block.
            lock (this.logFileLock)
            {
                this.WriteInternal("Log file closed", LogSeverity.Dev);
                this.flushTimer.Dispose();
                this.flushTimer = null;
                this.logFile.Flush();
                this.logFile.Close();
                this.logFile = null;
            }

            GC.SuppressFinalize(this);
        }

        protected override void WriteInternal(
            string message,
            DateTime date,
            LogSeverity severity,
            string networkConnectionAddress = null)
        {
            // Formatting and byte conversion happen outside the lock, so only the actual file
            // write is serialized.
            var formattedMessage =
                this.DefaultFormat(new StringBuilder(message), severity, date, networkConnectionAddress);
            var data = TextConverter.ToBytes(formattedMessage);
            lock (this.logFileLock)
            {
                // Dispose nulls the stream under the same lock, so late writes from other threads
                // are dropped silently.
                if (this.logFile == null)
                {
                    // disposed: the log file is closed
                    return;
                }

                try
                {
                    this.logFile.Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                    // try to resolve this issue once: a write failing again while reconnecting aborts
                    if (this.isReconnecting)
                    {
                        return;
                    }

                    this.isReconnecting = true;
                    try
                    {
                        // The retry below runs with isReconnecting still true. If it fails again,
                        // it returns at the guard above instead of reconnecting once more.
                        if (!this.ReconnectLogFile())
                        {
                            // abort message logging
                            return;
                        }

                        // try to rewrite the same message
                        WriteInternal(message, date, severity, networkConnectionAddress);
                    }
                    finally
                    {
                        this.isReconnecting = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fills placeholder {0} of logFileNameFormat with the current time in DateTimeFormat.
        /// Reopening within the same minute yields the same name, and FileMode.Append then
        /// continues that file.
        /// </summary>
        private string CreateLogFileName()
        {
            return string.Format(this.logFileNameFormat, DateTime.Now.ToString(DateTimeFormat));
        }

        /// <summary>
        /// Runs on a timer thread. Exceptions are swallowed because an unhandled exception in a
        /// timer callback would terminate the process.
        /// </summary>
        private void FlushFileByTimer(object state)
        {
            try
            {
                lock (this.logFileLock)
                {
                    if (this.logFile != null)
                    {
                        this.logFile.Flush();
                    }
                }
            }
            catch
            {
            }
        }

        private void OpenLogFile()
        {
            lock (this.logFileLock)
            {
                if (!Directory.Exists(this.logFolderAbsolutePath))
                {
                    Directory.CreateDirectory(this.logFolderAbsolutePath);
                }

                var logFilePath = Path.Combine(this.logFolderAbsolutePath, this.CreateLogFileName());

                // Append mode keeps earlier content when the name repeats. ReadWrite sharing lets
                // other processes read the log while it is open. The 16-byte buffer makes most
                // writes reach the OS immediately, and the timer's Flush covers the rest.
                this.logFile = new FileStream(
                    logFilePath,
                    FileMode.Append,
                    FileAccess.Write,
                    FileShare.ReadWrite,
                    16,
                    false);

                // The UTC offset is logged because the line timestamps come from local time.
                this.WriteInternal(
                    "Log file opened. Time UTC offset is: " + TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now),
                    LogSeverity.Dev);
            }
        }

        /// <summary>
        /// Flush and Close are tried separately and their errors ignored, so a broken stream cannot
        /// stop the reopen attempt. Returns false after reporting to the console and raising
        /// OnFail.
        /// </summary>
        private bool ReconnectLogFile()
        {
            try
            {
                this.logFile.Flush();
            }
            catch
            {
            }

            try
            {
                this.logFile.Close();
            }
            catch
            {
            }

            try
            {
                this.OpenLogFile();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(
                    "{0} Unable to open log file: {2}{1}{3}{1}",
                    DateTime.Now,
                    Environment.NewLine,
                    ex.Message,
                    ex.StackTrace);
                try
                {
                    // Copied to a local first, so a handler removed concurrently cannot turn the
                    // delegate null between the check and the call. Handler exceptions are
                    // swallowed.
                    var copy = this.OnFail;
                    if (copy != null)
                    {
                        copy(this, EventArgs.Empty);
                    }
                }
                catch
                {
                }

                return false;
            }
        }
    }

    /// <summary>
    /// Plain value type passed between loggers. Because it is copied on each call, a wrapper
    /// changing Message does not affect the caller's entry.
    /// </summary>
    public struct LogEntry
    {
        public DateTime Date;

        public string Message;

        public string NetworkConnectionAddress;

        public LogSeverity Severity;

        public LogEntry(string message, DateTime? date, LogSeverity severity, string networkConnectionAddress = null)
        {
            // A null date means the entry is stamped when it is constructed.
            this.Date = date ?? DateTime.Now;
            this.Message = message;
            this.Severity = severity;
            this.NetworkConnectionAddress = networkConnectionAddress;
        }
    }

    /// <summary>
    /// A sink that discards everything. It still supports Find, thresholds and ShouldLog through
    /// BaseLogger.
    /// </summary>
    public class NullLogger : BaseLogger
    {
        public NullLogger()
        {
        }

        public override void Dispose()
        {
        }

        protected override void WriteInternal(
            string message,
            DateTime date,
            LogSeverity severity,
            string networkConnectionAddress = null)
        {
        }
    }
}
