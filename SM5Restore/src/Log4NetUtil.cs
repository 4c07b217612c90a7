/*
 * Sends a message to one static log4net logger at the severity chosen by LogLevel; log4net's
 * configuration decides where the output goes.
 */
using System.Diagnostics;

using log4net;
namespace SM5Restore
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
    public static class Log4NetUtil
    {
         /// <summary>
         /// The logger is named after the declaring type, which is found by reflection once, when
         /// the class is first initialised.
         /// </summary>
         private static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static void LogMessageToFile(LogLevel level, string msg)
        {
            // A value outside the five named levels matches no case, so the message is dropped
            // silently.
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
            }
        }

    }
}
