/*
 * Appends one timestamped line per call to a per-day text file in a fixed folder under the roaming
 * application data folder. The two methods differ only in the file-name prefix. Each call opens,
 * writes and closes the file, so nothing stays open between calls.
 */
using System;
using System.IO;

namespace SM5UpdateProgram
{
    public static class LogUtil
    {
        public static void LogMessageToFile(string msg)
        {
            string BasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string LogPath = BasePath + Path.DirectorySeparatorChar + "Fennevel" + Path.DirectorySeparatorChar + "TelriTix" + Path.DirectorySeparatorChar + "Log";
            // The yyyyMMdd stamp starts a new file each calendar day.
            string LogFile = DateTime.Now.ToString("yyyyMMdd");
            // AppendText creates the file if it is missing but not its folder, so a missing Log
            // folder makes this call throw.
            System.IO.StreamWriter sw = System.IO.File.AppendText(LogPath + Path.DirectorySeparatorChar + "UpdateLog_" + LogFile + ".txt");
            try
            {
                // {0:G} writes the general date and long time in the current culture.
                string logLine = System.String.Format(
                    "{0:G}: {1}", System.DateTime.Now, msg);
                sw.WriteLine(logLine);
            }
            finally
            {
                sw.Close();
            }
        }

        public static void ConCheckLogMessageToFile(string msg)
        {
            string BasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string LogPath = BasePath + Path.DirectorySeparatorChar + "Fennevel" + Path.DirectorySeparatorChar + "TelriTix" + Path.DirectorySeparatorChar + "Log";
            string LogFile = DateTime.Now.ToString("yyyyMMdd");
            System.IO.StreamWriter sw = System.IO.File.AppendText(LogPath + Path.DirectorySeparatorChar + "ConCheckLog_" + LogFile + ".txt");
            try
            {
                string logLine = System.String.Format(
                    "{0:G}: {1}", System.DateTime.Now, msg);
                sw.WriteLine(logLine);
            }
            finally
            {
                sw.Close();
            }
        }
    }
}
