/*
 * Appends timestamped lines to daily text files in a Log folder under the user's roaming
 * application-data directory. One series of files holds restore messages and the other holds
 * connection-check messages.
 */
using System;
using System.IO;

namespace SM5Restore
{
    public static class LogUtil
    {
        public static void LogMessageToFile(string msg)
        {
            // File.AppendText creates the file when it is missing but not the folders above it, so
            // this Log directory must already exist or the call throws.
            string logPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Fennevel" + Path.DirectorySeparatorChar + "TelriTix" + Path.DirectorySeparatorChar + "Log";

            // The yyyyMMdd stamp is an eight-digit date, so each calendar day starts a new
            // RestoreLog_ file and all entries from that day collect in it.
            string strNow = DateTime.Now.ToString("yyyyMMdd");
            logPath = logPath + Path.DirectorySeparatorChar + "RestoreLog_" + strNow + ".txt";

            using (StreamWriter outputFile = File.AppendText(logPath))
            {
                // Each line starts with the current time in the current culture's general
                // date/time format.
                string _msg = string.Format("{0:G}: {1}", System.DateTime.Now, msg);
                outputFile.WriteLine(_msg);
            }     
        }

        /// <summary>
        /// Works the same as LogMessageToFile except for the ConCheckLog_ file-name prefix.
        /// </summary>
        public static void ConCheckLogMessageToFile(string msg)
        {
            string logPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "Fennevel" + Path.DirectorySeparatorChar + "TelriTix" + Path.DirectorySeparatorChar + "Log";

            string strNow = DateTime.Now.ToString("yyyyMMdd");
            logPath = logPath + Path.DirectorySeparatorChar + "ConCheckLog_" + strNow + ".txt";

            using (StreamWriter outputFile = File.AppendText(logPath))
            {
                string _msg = string.Format("{0:G}: {1}", System.DateTime.Now, msg);
                outputFile.WriteLine(_msg);
            }
        }
    }
}
