// Stand-in for the Unity engine: Debug. The log is echoed to stderr when asked; exceptions are kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        internal static readonly List<Exception> s_Exceptions = new List<Exception>();
        internal static bool s_Echo = Environment.GetEnvironmentVariable("ENGINE_LOG") == "1";

        public static bool isDebugBuild { get; internal set; } = true;

        internal static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            // Unity always records the message, while here it is printed only when s_Echo is set
            // and is otherwise dropped.
            if (s_Echo) Console.Error.WriteLine(type + ": " + text);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

        public static void LogException(Exception exception)
        {
            s_Exceptions.Add(exception);
            Write(LogType.Exception, exception);
        }

        /// <summary>
        /// Empty here, whereas Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
