// Stand-in of Unity's UnityEngine.Debug: log lines to stdout (exceptions to stderr).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Logs go to stdout and exceptions to stderr, not to Unity's console.
    /// </summary>
    public static class Debug
    {
        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }
}
