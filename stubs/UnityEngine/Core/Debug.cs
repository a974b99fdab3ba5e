// Stand-in for the Unity engine (UnityEngine): Debug, printing to the console; Application.logMessageReceived sees every line.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Application.echoLog)
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // Listeners get an empty stack trace in this stub, unlike Unity, which passes the call
            // stack.
            Application.RaiseLog(text, type);
        }
    }
}
