using System;
using ActionLib.Common.Logging.Adapters;

namespace ActionLib.Common.Logging
{
    /// <summary>
    /// A named logger. The level and the adapter are the static defaults read at each call, so
    /// loggers created before the defaults change follow them.
    /// </summary>
    public class Logger
    {
        #region Static fields

        public static LogLevel defaultLevel { get; set; } = LogLevel.DEBUG;
        public static ILogAdapter defaultAdapter { get; set; } = new ConsoleLogAdapter();
        public static readonly Logger defaultLogger = new Logger("default");

        #endregion

        private readonly string _sender;

        internal Logger(string sender)
        {
            _sender = sender;
        }

        public static Logger create<T>()
        {
            return new Logger(typeof(T).Name);
        }

        /// <summary>
        /// The line an adapter writes for one message; the format is applied only when there are
        /// arguments, so plain messages may hold braces.
        /// </summary>
        public static string formatLine(string sender, LogLevel level, string format, object[] args)
        {
            string message = args != null && args.Length > 0 ? string.Format(format, args) : format;
            return DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + sender + ": " + message;
        }

        public void debug(object message)
        {
            print(LogLevel.DEBUG, "{0}", message);
        }

        public void info(object message)
        {
            print(LogLevel.INFO, "{0}", message);
        }

        public void warn(object message)
        {
            print(LogLevel.WARN, "{0}", message);
        }

        public void error(object message)
        {
            print(LogLevel.ERROR, "{0}", message);
        }

        public void debugFormat(string format, params object[] args)
        {
            print(LogLevel.DEBUG, format, args);
        }

        public void infoFormat(string format, params object[] args)
        {
            print(LogLevel.INFO, format, args);
        }

        public void warnFormat(string format, params object[] args)
        {
            print(LogLevel.WARN, format, args);
        }

        public void errorFormat(string format, params object[] args)
        {
            print(LogLevel.ERROR, format, args);
        }

        private void print(LogLevel level, string format, params object[] args)
        {
            if (level >= defaultLevel)
            {
                defaultAdapter.print(_sender, level, format, args);
            }
        }
    }
}
