/*
 * Wraps two log4net loggers. The general logger takes a LogLevel and forwards each message to the
 * matching log4net method. The action logger writes tagged records at Info level. ActionLogInit
 * points the appender named ActionLogFileAppender at a per-day, per-process file under the roaming
 * ApplicationData folder. Action records written before ActionLogInit runs go to whatever file the
 * configuration named.
 */
using System;
using System.Windows;
using log4net;
using log4net.Core;
using log4net.Appender;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Xps;
using System.Diagnostics;
using Microsoft.Win32;

namespace TelriTix
{
    public static class Log4NetUtil
    {
        /// <summary>
        /// These names must match loggers in the log4net configuration. GetLogger still returns a
        /// logger when none is configured under the name, but then nothing lands in the intended
        /// file.
        /// </summary>
        static ILog log = LogManager.GetLogger("RollingFile");
        static ILog actionlog = LogManager.GetLogger("ActionLogFileAppender");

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
                // Levels not listed above are dropped without writing anything.
                default:
                    break;
            }
        }

        public static void ActionLogInit()
        {
            foreach (var _appender in LogManager.GetRepository().GetAppenders())
            {
                // Appenders that are not file appenders are skipped.
                FileAppender fileAppender = _appender as FileAppender;
                if (fileAppender != null && fileAppender.Name == "ActionLogFileAppender")
                {
                    // The file name is the day as yyyyMMdd, an underscore and the process id, so
                    // two instances started on the same day write to separate files.
                    string postfix_date = DateTime.Now.ToString("yyyyMMdd_");

                    fileAppender.File = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Fennevel\TelriTix\ActionLog\ActionLog_" + postfix_date + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + ".log";
                    // Setting File alone does not affect an appender that is already active.
                    // ActivateOptions makes it close its current file and open the new path.
                    fileAppender.ActivateOptions();
                    // Only the first matching appender is changed.
                    break;
                }
            }
        }

        public static void SpecInfoWriteToFile(string spec_info)
        {
            // Base64 output contains only letters, digits, +, / and =, so the SPEC tag's content
            // never holds < or > whatever the spec text is.
            var spec_base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(spec_info));
            var spec_xml_tag = "<SPEC>" + spec_base64 + "</SPEC>";

            actionlog.Info(spec_xml_tag);
        }

        public static void LoginInfoWriteToFile(string login_info)
        {
            // Unlike the spec record, the login text is placed in the tag as given, without
            // encoding.
            var login_xml_tag = "<LOGIN>" + login_info + "</LOGIN>";

            actionlog.Info(login_xml_tag);
        }

        public static void ActionLogWriteToFile(string action_code)
        {
            actionlog.Info(action_code);
        }
    }
}
