// Stand-in for UnityEngine (Unity engine): Debug, logging to standard output.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        /// <summary>
        /// Unity also defines Assert = 1, which is missing here.
        /// </summary>
        Error = 0,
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

        public static void Log(object message)
        {
            logger.Log(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            logger.Log(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            logger.Log(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            logger.Log(LogType.Exception, exception);
        }

        /// <summary>
        /// Draws nothing in this stub; Unity shows the ray in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
