using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// Thin wrappers over the RobotStudio logger; Debug and Info both log at information severity.
    /// </summary>
    public class RALogger
    {
        private static void Log(LogMessageSeverity severity, string format, params object[] args)
        {
            // A text with no arguments is logged as it is, so braces in it (an exception's text)
            // are no format items.
            string message = args.Length == 0 ? format : string.Format(format, args);
            Logger.AddMessage(new LogMessage(message, severity));
        }
        /// <summary>
        /// Debugs the log.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public static void Debug(string format, params object[] args)
        {
            // log to func trace
            Log(LogMessageSeverity.Information, format, args);
        }

        /// <summary>
        /// Information log.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public static void Info(string format, params object[] args)
        {
            Log(LogMessageSeverity.Information, format, args);
        }

        /// <summary>
        /// Warning log.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public static void Warning(string format, params object[] args)
        {
            Log(LogMessageSeverity.Warning, format, args);
        }

        /// <summary>
        /// Error log.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        public static void Error(string format, params object[] args)
        {
            Log(LogMessageSeverity.Error, format, args);
        }
    }
}
