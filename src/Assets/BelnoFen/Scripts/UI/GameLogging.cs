/*
 * Builds the primary logger and routes Unity's own log messages into it. In the editor
 * CreatePrimaryLogger returns the existing Global.Logger unchanged. In builds it wraps a file
 * logger in an async wrapper and subscribes LogCallbackHandler to Unity's threaded log event. The
 * handler writes through Global.Logger, so the caller must assign the returned logger there, as
 * GameInitializer does.
 */
using System;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.GameEngine.Common.Logging;
using UnityEngine;
using ILogger = Assets.BelnoFen.GameEngine.Common.Logging.ILogger;

namespace Assets.BelnoFen.Scripts.UI
{
    public static class GameLogging
    {
        public static ILogger CreatePrimaryLogger()
        {
            if (Application.isEditor)
            {
                // no need to use separate file logger in editor
                return Global.Logger;
            }

            // file logger
            var fileLogger = new FileLogger(PathHelper.GetAbsolutePathAtDynamicData("Logs"),
                                            logFileNameFormat: "Dinocide_{0}.log",
                                            minSeverityToLog: LogSeverity.Info);
            var loggerForApp = new AsyncLoggerWrapper(fileLogger);

            // forward Unity errors and exceptions to file logger
            Application.logMessageReceivedThreaded += GameLogging.LogCallbackHandler;
            return loggerForApp;
        }

        /// <summary>
        /// Maps Unity log types to game severities: errors and exceptions map to Error, plain logs
        /// and asserts to Info, and warnings and unknown types to Important.
        /// </summary>
        public static void LogCallbackHandler(string message, string stacktrace, LogType type)
        {
            LogSeverity severity;
            switch (type)
            {
                case LogType.Error:
                case LogType.Exception:
                    severity = LogSeverity.Error;
                    break;
                case LogType.Log:
                case LogType.Assert:
                    severity = LogSeverity.Info;
                    break;
                case LogType.Warning:
                    severity = LogSeverity.Important;
                    break;
                default:
                    severity = LogSeverity.Important;
                    break;
            }

            // Messages at or below Important in the enum's order, or with no stack trace, are
            // written alone. Others get the stack trace appended on a new line.
            if (severity <= LogSeverity.Important
                || string.IsNullOrEmpty(stacktrace))
            {
                Global.Logger.Write(message, severity);
            }
            else
            {
                Global.Logger
                      .Write($"{message}{Environment.NewLine}Stacktrace: {stacktrace}",
                             severity);
            }
        }
    }
}
