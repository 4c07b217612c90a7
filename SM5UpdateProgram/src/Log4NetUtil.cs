/*
 * Forwards a message to this class's log4net logger at the level chosen by LogLevel; values
 * outside the five handled levels are dropped without output.
 */
using log4net;

namespace SM5UpdateProgram
{
    public static class Log4NetUtil
    {
        /// <summary>
        /// The logger is named after the declaring type, so log4net configuration can target it by
        /// that name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public static void LogMessageToFile(LogLevel level, string msg)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    log.Debug(msg);
                    break;
                case LogLevel.Info:
                    log.Info(msg);
                    break;
                case LogLevel.Warn:
                    log.Warn(msg);
                    break;
                case LogLevel.Error:
                    log.Error(msg);
                    break;
                case LogLevel.Fatal:
                    log.Fatal(msg);
                    break;
                default:
                    break;
            }

        }
    }
}
