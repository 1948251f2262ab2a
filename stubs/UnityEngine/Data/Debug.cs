// Stand-in for UnityEngine (Unity engine): Debug, logging to standard output (silenced by
// Debug.unityLogger.logEnabled = false); drawing calls draw nothing.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(LogType logType, object message);
    }

    public partial class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(LogType logType, object message)
        {
            if (!logEnabled)
            {
                return;
            }
            string text = message == null ? "Null" : message.ToString();
            switch (logType)
            {
                case LogType.Warning:
                    text = "Warning: " + text;
                    break;
                case LogType.Error:
                case LogType.Exception:
                    text = "Error: " + text;
                    break;
                case LogType.Assert:
                    text = text.Length > 0 ? "Assertion failed: " + text : "Assertion failed";
                    break;
            }
            Console.Out.WriteLine(text);
        }
    }

    public static partial class Debug
    {
        private static readonly ILogger logger = new Logger();

        static Debug()
        {
            StandIn.Engine.OnReset += () => logger.logEnabled = true;
        }

        public static ILogger unityLogger { get { return logger; } }

        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            logger.Log(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            logger.Log(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            logger.Log(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            logger.Log(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            logger.Log(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            logger.Log(LogType.Warning, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            logger.Log(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            logger.Log(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            logger.Log(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            logger.Log(LogType.Exception, exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            logger.Log(LogType.Exception, exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                logger.Log(LogType.Assert, "");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                logger.Log(LogType.Assert, message);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
        {
        }
    }
}
