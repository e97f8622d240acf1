// Stand-in for UnityEngine.Debug, written for this project (Dinocide scripts on .NET); not Unity's code.
// Writes to the console and hands each message to Application.logMessageReceivedThreaded, like the engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogError(object message, Object context)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
            Application.RaiseLogMessage(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty,
                                        LogType.Exception);
        }

        /// <summary>Pauses the editor; a player ignores it.</summary>
        public static void Break()
        {
        }

        /// <summary>Draws in the editor's scene view; a player draws nothing.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static void Write(object message, LogType type)
        {
            var text = message == null ? "Null" : message.ToString();
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(text);
            Application.RaiseLogMessage(text, Environment.StackTrace, type);
        }
    }
}
