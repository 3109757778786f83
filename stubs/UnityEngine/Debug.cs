// Stand-in for the engine's Debug and LogType: log entries go to EngineHost's log and the console.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        /// <summary>True in the editor; on a device only when the host says it is a development build.</summary>
        public static bool isDebugBuild
        {
            get { return EngineHost.DebugBuild ?? Application.isEditor; }
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void Log(object message)
        {
            EngineHost.AddLog(LogType.Log, Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            EngineHost.AddLog(LogType.Warning, Convert.ToString(message));
        }

        public static void LogError(object message)
        {
            EngineHost.AddLog(LogType.Error, Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            EngineHost.AddLog(LogType.Exception, exception.ToString());
        }
    }
}
